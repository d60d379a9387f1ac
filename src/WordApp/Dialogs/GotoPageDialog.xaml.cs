using QuareFen.Wpf.Dialogs;
using WordApp.Utils;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for GotoPageDialog.xaml
    /// </summary>
    public partial class GotoPageDialog : DialogWindow
    {
        /// <summary>
        /// Dialog that binds to its own PageCount and PageNumber; the caller sets them before
        /// showing and reads PageNumber after a true result.
        /// </summary>
        public GotoPageDialog()
        {
            InitializeComponent();

            // The dialog is its own data context, so the XAML binds straight to these properties.
            // It becomes so when it shows, after the caller set them: they raise no change.
            SourceInitialized += (sender, e) => DataContext = this;
        }

        public int PageCount
        {
            get;
            set;
        }

        public int PageNumber
        {
            get;
            set;
        }

        private void xCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
