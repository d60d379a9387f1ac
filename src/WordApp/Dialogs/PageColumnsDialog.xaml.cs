using System.Windows;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// The columns dialog over a PageColumnsViewModel (its DataContext): a preset (one, two,
    /// three, left, right) or a number of columns, the width and spacing of each column, equal
    /// widths, a line between the columns, a new column at the start, and the part of the
    /// document it applies to. OK closes with a true result; the caller applies the columns.
    /// </summary>
    public partial class PageColumnsDialog : DialogWindow
    {
        public PageColumnsDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // The values typed into a text box reach the view model when it loses the focus.
            ((UIElement)sender).Focus();
            DialogResult = true;
        }
    }
}
