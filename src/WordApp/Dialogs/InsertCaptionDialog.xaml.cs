/*
 * Code-behind for the insert-caption dialog. OK closes the window with a true result. The label
 * and numbering buttons act on the CaptionPropertiesViewModel found in DataContext, some through
 * child dialogs. After such a change the Cancel button is relabelled Close.
 */
using OfficeSuite.Localization;
using System.Windows;
using System.Windows.Controls;
using WordApp.DocProperties;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for InsertCaptionDialog.xaml
    /// </summary>
    public partial class InsertCaptionDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        public InsertCaptionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This property hides the inherited DialogResult and nothing in this class sets it; OK
        /// writes base.DialogResult, which is what ShowDialog reports.
        /// </summary>
        public bool? DialogResult { get; protected set; }

        private void OnButtonOK(object sender, RoutedEventArgs e)
        {
            base.DialogResult = true;
            Close();
        }

        private void OnNewLabelClick(object sender, RoutedEventArgs e)
        {
            NewCaptionLabelDialog newCaptionLabelDialog = new NewCaptionLabelDialog();
            bool? result = newCaptionLabelDialog.ShowDialog();
            // Only a confirmed label is added; if DataContext is not a CaptionPropertiesViewModel
            // the add is skipped, yet the button text still changes.
            if (result == true)
            {
                (this.DataContext as CaptionPropertiesViewModel)?.AddCustomLabel(newCaptionLabelDialog.Label);
                this.ChangeCancelButtonContentToClose();
            }
        }

        private void OnDeleteLabelClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as CaptionPropertiesViewModel)?.DeleteCurrentLabel();
            this.ChangeCancelButtonContentToClose();
        }

        private void OnNumberingClick(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is CaptionPropertiesViewModel ctx)
            {
                CaptionNumberingDialog captionNumberingDialog = new CaptionNumberingDialog();
                // The child view model starts from the current number format, which is copied back
                // only when the numbering dialog returns true.
                CaptionNumberingViewModel captionNumberingDialogViewModel = new CaptionNumberingViewModel(ctx.CurrentNumberFormat);
                captionNumberingDialog.DataContext = captionNumberingDialogViewModel;
                bool? result = captionNumberingDialog.ShowDialog();
                if (result == true)
                {
                    ctx.CurrentNumberFormat = captionNumberingDialogViewModel.SelectedNumberStyle.Style;
                    this.ChangeCancelButtonContentToClose();
                }
            }
        }

        private void ChangeCancelButtonContentToClose()
        {
            // The text comes from the localizer by resource key.
            this.xCancel.Content = LocalizersRegistry.Localize("GeneralDialog_Close");
        }
    }
}
