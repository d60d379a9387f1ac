using System.Windows.Controls;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// Shows a <see cref="FileMenuWindowViewModel"/> (its DataContext): the list of entries with
    /// the back button on the left, and the page shown on the right.
    /// </summary>
    public partial class FileMenuWindowControl : UserControl
    {
        public FileMenuWindowControl()
        {
            InitializeComponent();
        }
    }
}
