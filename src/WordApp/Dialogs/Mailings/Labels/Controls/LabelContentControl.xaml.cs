/*
 * Code-behind for the label content user control; besides building the control from its XAML, it
 * can hand keyboard focus back to the preview web view.
 */
using System.Windows.Controls;

namespace WordApp.Dialogs.Mailings.Labels.Controls
{
	public partial class LabelContentControl : UserControl
    {
        public LabelContentControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Does nothing if the preview web view's DataContext is not a WordWebViewModel.
        /// </summary>
        private void ReturnFocusToWebView(object obj)
        {
            var viewmodel = xPreviewWebView.DataContext as WebView.WordWebViewModel;
            viewmodel?.CursorViewModel.RequestFocus(true);
        }
    }
}
