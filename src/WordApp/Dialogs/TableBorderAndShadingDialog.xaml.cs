/*
 * Code-behind for the table border and shading window, whose only logic is two buttons that record
 * true for OK or false for Cancel and close.
 */
using System.Windows;
using System.Windows.Interop;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for TableBorderAndShadingDialog.xaml
    /// </summary>
    public partial class TableBorderAndShadingDialog : DialogWindow
    {
        public TableBorderAndShadingDialog()
        {
            InitializeComponent();
        }

        private void OnButtonOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void OnButtonCancel(object sender, RoutedEventArgs e)
        {
            // Cancel gives an explicit false rather than leaving the result unset.
            DialogResult = false;
            Close();
        }
    }
}
