using System.Windows;
using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// Lets the user pick the language text is marked with (its DataContext is a
    /// <see cref="LanguageDialogViewModel"/>). DialogResult is true when a language was chosen.
    /// </summary>
    public partial class LanguageDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        /// <summary>
        /// For the document (isWord) the dialog marks the selected text; otherwise it sets the
        /// language of a style.
        /// </summary>
        public LanguageDialog(bool isWord)
        {
            InitializeComponent();
            xLabel.Text = LocalizersRegistry.Localize(isWord ? "LanguageDialog_MarkSelectedTextAs" : "LanguageDialog_StyleLanguage");
            Loaded += (sender, e) => Fill();
        }

        private LanguageDialogViewModel ViewModel => DataContext as LanguageDialogViewModel;

        /// <summary>
        /// The list is bound in the markup; this only brings the selected language into view.
        /// </summary>
        private void Fill()
        {
            if (xLanguages.SelectedItem != null)
            {
                xLanguages.ScrollIntoView(xLanguages.SelectedItem);
            }
        }

        private void Confirm()
        {
            if (ViewModel?.SelectedLanguage == null)
            {
                return;
            }

            ViewModel.Accept();
            DialogResult = true;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Confirm();
        }

        private void Languages_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Confirm();
        }
    }
}
