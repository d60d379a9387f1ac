/*
 * Renders a bitmap preview of text using the font settings of a FontPropertiesViewModel data
 * context. When the data context changes, the cached preview drawer is disposed, change handlers
 * move from the old view model's setting objects to the new one's, and a new preview is drawn.
 * After that, a change to any watched setting's Value redraws the image with the same drawer. A
 * drawer is built once per data context from the Text, Width and Height current at that moment.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using WordApp.Dialogs.FontEdit.ViewModels;

namespace WordApp.Dialogs.FontEdit.Controls
{
	using System.Windows;
	using System.Windows.Controls;
	using quarefen.wordbe;
	using MiraLor.MeasurementUnits;
	using MiraLor.Utils;
	using Prism.Mvvm;
	using WordApp.DocProperties;

	/// <summary>
	/// Interaction logic for FontPreviewDrawerControl.xaml
	/// </summary>
	public partial class FontPreviewDrawerControl : UserControl
	{
		/// <summary>
		/// Text shown in the preview. It is read only when a drawer is created, so a later change
		/// has no effect until the data context changes.
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(FontPreviewDrawerControl));

		/// <summary>
		/// Drawer for the current data context; it stays null while the data context is not a
		/// FontPropertiesViewModel.
		/// </summary>
		private WBESpanPreviewDrawer _previewDrawer;

		public string Text
		{
			get => (string)this.GetValue(TextProperty);
			set => this.SetValue(TextProperty, value);
		}

		public FontPreviewDrawerControl()
		{
			InitializeComponent();

			this.DataContextChanged += this.FontPreviewDrawerControl_DataContextChanged;
		}

		private void FontPreviewDrawerControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The old drawer was built from the old view model's settings, so it is disposed and
			// cleared before the new context creates its own.
			this._previewDrawer?.Dispose();
			this._previewDrawer = null;
			// Handlers are detached before new ones are attached, so the old view model's settings
			// stop triggering redraws of this control.
			this.DetachFontHandlers(e.OldValue);
			this.AttachFontHandlers(e.NewValue);
			this.GeneratePreview(e.NewValue);
		}

		private void InvalidatePreview(object a, PropertyChangedEventArgs args)
		{
			// Other property names raised by the watched setting objects are ignored.
			if (args.PropertyName.Equals(nameof(DocProperties.TogglePropertyViewModel.Value)))
			{
				this.GeneratePreview(this.DataContext);
			}
		}

		private void GeneratePreview(object dataContext)
		{
			var fontProperties = dataContext as FontPropertiesViewModel;
			if (fontProperties == null)
			{
				// Nothing to do here.
				return;
			}

			// An existing drawer is reused. Width and Height are the control's assigned sizes, not
			// its rendered ActualWidth and ActualHeight.
			this._previewDrawer = this._previewDrawer ?? fontProperties.CreatePreviewDrawer(
				this.Text,
				new DeviceIndependentPixels(Width),
				new DeviceIndependentPixels(Height));

			// The preview is rendered at the current screen DPI and frozen, so the bitmap is
			// immutable and can be used across threads.
			BitmapSource drawing = this._previewDrawer.getPreview(UIHelper.GetCurrentDPI());
			drawing.Freeze();
			this.xPreviewImage.Source = drawing;
		}

		private void AttachFontHandlers(object dataContext)
		{
			var viewModel = dataContext as FontPropertiesViewModel;
			if (viewModel == null)
			{
				return;
			}

			// Each watched setting is a separate object that raises its own PropertyChanged. This
			// list must match DetachFontHandlers, or old view models keep calling this control.
			viewModel.EditFont.PropertyChanged += this.InvalidatePreview;
			viewModel.FontColor.PropertyChanged += this.InvalidatePreview;
			viewModel.FontSize.PropertyChanged += this.InvalidatePreview;
			viewModel.UnderlineColor.PropertyChanged += this.InvalidatePreview;
			viewModel.Bold.PropertyChanged += this.InvalidatePreview;
			viewModel.Italic.PropertyChanged += this.InvalidatePreview;
			viewModel.Underline.PropertyChanged += this.InvalidatePreview;
			viewModel.Strikethrough.PropertyChanged += this.InvalidatePreview;
			viewModel.Script.PropertyChanged += this.InvalidatePreview;
			viewModel.Caps.PropertyChanged += this.InvalidatePreview;
			viewModel.Hidden.PropertyChanged += this.InvalidatePreview;
		}

		private void DetachFontHandlers(object dataContext)
		{
			var viewModel = dataContext as FontPropertiesViewModel;
			if (viewModel == null)
			{
				return;
			}

			// Mirrors AttachFontHandlers; removing a handler that was never added does nothing.
			viewModel.EditFont.PropertyChanged -= this.InvalidatePreview;
			viewModel.FontColor.PropertyChanged -= this.InvalidatePreview;
			viewModel.FontSize.PropertyChanged -= this.InvalidatePreview;
			viewModel.UnderlineColor.PropertyChanged -= this.InvalidatePreview;
			viewModel.Bold.PropertyChanged -= this.InvalidatePreview;
			viewModel.Italic.PropertyChanged -= this.InvalidatePreview;
			viewModel.Underline.PropertyChanged -= this.InvalidatePreview;
			viewModel.Strikethrough.PropertyChanged -= this.InvalidatePreview;
			viewModel.Script.PropertyChanged -= this.InvalidatePreview;
			viewModel.Caps.PropertyChanged -= this.InvalidatePreview;
			viewModel.Hidden.PropertyChanged -= this.InvalidatePreview;
		}
	}
}
