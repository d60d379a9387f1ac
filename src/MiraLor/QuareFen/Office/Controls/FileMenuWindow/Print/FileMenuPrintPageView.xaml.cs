using System.Windows.Controls;

namespace QuareFen.Office.Controls.FileMenuWindow.Print
{
    /// <summary>
    /// Shows a <see cref="FileMenuPrintPageViewModel"/>: the print or export settings on the
    /// left, the application's own settings under them, and the document's preview on the right.
    /// </summary>
    public partial class FileMenuPrintPageView : UserControl
    {
        public FileMenuPrintPageView()
        {
            InitializeComponent();
        }
    }
}
