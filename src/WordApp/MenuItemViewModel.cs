/*
 * Binding source for one menu entry: command data, an icon loaded by ControlId, and a header taken
 * from the control's ribbon descriptor.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MiraLor;
using MiraLor.ResourceManagement;

namespace WordApp
{
	public class MenuItemViewModel
	{
		public ICommand Command { get; set; }
		public object CommandParameter { get; set; }
		public object CommandTarget { get; set; }
		public BitmapImage Image
		{
			get
			{
				return DpiAwareImageTools.LoadImage(ControlId, "png");
			}
		}

		/// <summary>
		/// The descriptor's title is a format string, with HeaderNote passed as its argument. When
		/// there is no title, the header is empty.
		/// </summary>
		public string Header
		{
			get
			{
				var descriptor = Descriptor;
				if (false == string.IsNullOrEmpty(descriptor?.MenuTitle))
				{
					return string.Format(descriptor?.MenuTitle, HeaderNote);
				}
				return string.Empty;
			}
		}

		public string HeaderNote { get; set; }

		public string ControlId { get; set; }

		public bool Separator
		{
			get; set;			
		}

		public bool ShouldBeSelectedWhenDisplayed { get; set; }
		private RibbonControlDescriptor _descriptor;
		/// <summary>
		/// The descriptor is looked up from ControlId on first read and then cached. A null lookup
		/// is retried on the next read.
		/// </summary>
		public RibbonControlDescriptor Descriptor
		{
			get
			{
				if (_descriptor == null && false == string.IsNullOrEmpty(ControlId))
				{
					_descriptor = ControlsManager.GetDescriptor(ControlId);
				}
				return _descriptor;
			}
			set { _descriptor = value; }
		}

	}
}
