using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for TabStopsDialog.xaml
    /// </summary>
    public partial class TabStopsDialog : DialogWindow
    {
        /// <summary>
        /// Only loads the XAML. The tab stops view model arrives through DataContext.
        /// </summary>
        public TabStopsDialog()
        {
            InitializeComponent();
        }
    }
}
