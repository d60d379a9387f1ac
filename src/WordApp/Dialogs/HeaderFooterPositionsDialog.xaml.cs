/*
 * Modal dialog bound to a HeaderFooterPositionsViewModel; OK closes it with a true result only
 * after the view model accepts the positions.
 */
using System.Windows.Controls;
using System.Windows;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for HeaderFooterPositionsDialog.xaml
    /// </summary>
    public partial class HeaderFooterPositionsDialog : DialogWindow
    {
		private HeaderFooterPositionsViewModel _vm;

		public HeaderFooterPositionsDialog(HeaderFooterPositionsViewModel vm)
		{
			DataContext = vm;
			_vm = vm;

			InitializeComponent();
		}
		private void OnButtonOK(object sender, RoutedEventArgs e)
		{
			// Taking focus first makes an edit in a box whose binding updates on lost focus reach
			// the view model before validation reads it.
			OkButton.Focus();
			if (_vm.ValidateData())
			{
				DialogResult = true;
				Close();
			}
		}
	}
}
