/*
 * Code-behind for the export-to-PDF settings panel; it only loads its XAML.
 */
using System.Windows.Controls;

namespace WordApp
{
    public partial class WordFileMenuExportToPDFSettings : UserControl
    {
        public WordFileMenuExportToPDFSettings()
        {
            InitializeComponent();
        }
    }
}
