/*
 * View model for one underline style choice, holding its type and size and producing a preview
 * image of that underline when asked.
 */
namespace WordApp.Dialogs.FontEdit.ViewModels
{
	using System.Windows.Media.Imaging;
	using quarefen.MeasureTypes;
	using quarefen.wordbe;
	using MiraLor;

	public class UnderlineStyleItemViewModel
	{
		private BitmapSource _imageSource;

		public double Width { get; }

		public double Height { get; }

		public int UnderlineType { get; private set; }

		/// <summary>
		/// Built on first access and cached, so the preview drawer runs at most once per item.
		/// </summary>
		public BitmapSource ImageSource => this._imageSource ?? (this._imageSource = this.CreateImageSource());

		private BitmapSource CreateImageSource()
		{
			// Width and Height go through ipToPixels before drawing, and the cached result is
			// frozen so it cannot change.
			PixelsTwipsAndIPs m = new PixelsTwipsAndIPs();
			Pixels width = new Pixels(m.ipToPixels((float)this.Width));
			Pixels height = new Pixels(m.ipToPixels((float)this.Height));

			var imageSource = WBEUnderlineStylePreviewDrawer.getPreview(this.UnderlineType, width, height);
			imageSource.Freeze();
			return imageSource;
		}

		public UnderlineStyleItemViewModel(int type, double width, double height)
		{
			this.UnderlineType = type;
			this.Width = width;
			this.Height = height;
		}
	}
}
