/*
 * Code-behind for the Format Shape dialog window; it only loads its XAML.
 */
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs.FormatShape
{
    public partial class FormatShapeDialog : DialogWindow
    {
        public FormatShapeDialog()
        {
            InitializeComponent();
        }
    }
}
