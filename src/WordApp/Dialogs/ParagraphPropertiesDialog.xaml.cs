/*
 * Hosts the paragraph properties dialog and chains it to the tab stops dialog. OK, Set As Default
 * and Tabs each first run the spacing section's ValidateInput and do nothing if it fails. The Tabs
 * button closes this window with OpenTabsDialog set. The hiding ShowDialog then opens a
 * TabStopsDialog bound to the paragraph view model's tab stops, passing on its flow direction, and
 * reports true whatever that dialog returns.
 */
using System.Windows;
using OfficeSuite.Wpf.Controls.Rulers;
using WordApp.DocProperties;
using OfficeSuite.Localization;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for ParagraphPropertiesDialog.xaml
    /// </summary>
    public partial class ParagraphPropertiesDialog : DialogWindow
    {
        /// <summary>
        /// Read by the caller after ShowDialog and set only by the Set As Default button.
        /// </summary>
        public bool SetAsDefault = false;
        bool SetAsDefaultButtonEnabled;

        public ParagraphPropertiesDialog(bool setAsDefaultButtonEnabled = true)
        {
            InitializeComponent();
            SetAsDefaultButtonEnabled = setAsDefaultButtonEnabled;
            // Hidden rather than collapsed, so the button keeps its layout space.
            xDefault.Visibility = setAsDefaultButtonEnabled ? Visibility.Visible : Visibility.Hidden;
            SetAsDefault = false;
        }
        public bool OpenTabsDialog { get; private set; }

        /// <summary>
        /// Hides the base window's result and is filled in only by the ShowDialog below, either
        /// copied from base.DialogResult or forced to true after the tabs dialog.
        /// </summary>
        public bool? DialogResult { get; protected set; }
        void OnButtonOK(object sender, RoutedEventArgs e)
        {
            if (paragraphSpacing.ValidateInput())
            {
                base.DialogResult = true;
                Close();
            }
        }

        private void xDefault_Click(object sender, RoutedEventArgs e)
        {
            if (paragraphSpacing.ValidateInput())
            {
                SetAsDefault = true;
                // OnButtonOK runs the validation again before it sets the base result and closes.
                OnButtonOK(sender, e);
            }
        }

        private void Tabs_Click(object sender, RoutedEventArgs e)
        {
            if (paragraphSpacing.ValidateInput())
            {
                OpenTabsDialog = true; // the result of the current dialog is OpenTabsDialog
                Close();
            }
        }
        public new bool? ShowDialog()
        {
            // Reset so that a value left over from an earlier showing cannot open the tabs dialog.
            OpenTabsDialog = false;
            base.ShowDialog();

            if (OpenTabsDialog)
            {
                if (DataContext is ParagraphPropertiesViewModel paragPropertiesViewModel)
                {
                    TabStopsViewModel tabsViewModel = paragPropertiesViewModel.TabStopsViewModel;
                    tabsViewModel.FlowDirection = paragPropertiesViewModel.RtlFlowDirection;

                    TabStopsDialog tabsDialog = new TabStopsDialog
                    {
                        DataContext = tabsViewModel
                    };

                    tabsDialog.ShowDialog();

                    DialogResult = true; // the result of the root dialog is true
                    return true;
                }
            }

            DialogResult = base.DialogResult;
            return DialogResult;
        }
    }
}
