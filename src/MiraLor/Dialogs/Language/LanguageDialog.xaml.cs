using System.Windows;
using System.Windows.Controls;
using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// Lets the user pick the language text is marked with (its DataContext is a
    /// <see cref="LanguageDialogViewModel"/>). DialogResult is true when a language was chosen.
    /// </summary>
    public partial class LanguageDialog : Window
    {
        /// <summary>
        /// For the document (isWord) the dialog marks the selected text; otherwise it sets the
        /// language of a style.
        /// </summary>
        public LanguageDialog(bool isWord)
        {
            InitializeComponent();
            xLabel.Text = LocalizersRegistry.Localize(isWord ? "LanguageDialog_MarkSelectedTextAs" : "LanguageDialog_StyleLanguage");
            if (Application.Current?.MainWindow != null && Application.Current.MainWindow != this && Application.Current.MainWindow.IsVisible)
            {
                Owner = Application.Current.MainWindow;
            }

            DataContextChanged += (sender, e) => Fill();
        }

        private LanguageDialogViewModel ViewModel => DataContext as LanguageDialogViewModel;

        /// <summary>
        /// Lists the recent languages, a line, then all languages; a spell-checked language shows
        /// a check mark after its name.
        /// </summary>
        private void Fill()
        {
            xLanguages.Items.Clear();
            if (ViewModel == null)
            {
                return;
            }

            foreach (var language in ViewModel.RecentLanguages)
            {
                xLanguages.Items.Add(CreateItem(language));
            }

            if (ViewModel.RecentLanguages.Count > 0)
            {
                xLanguages.Items.Add(new Separator());
            }

            foreach (var language in ViewModel.Languages)
            {
                ListBoxItem item = CreateItem(language);
                xLanguages.Items.Add(item);
                if (language == ViewModel.SelectedLanguage)
                {
                    xLanguages.SelectedItem = item;
                    xLanguages.ScrollIntoView(item);
                }
            }
        }

        private static ListBoxItem CreateItem(LanguageItemViewModel language)
        {
            return new ListBoxItem
            {
                Content = language.IsSpellChecked ? language.DisplayName + "  ✓" : language.DisplayName,
                Tag = language,
            };
        }

        private void Confirm()
        {
            if (!((xLanguages.SelectedItem as ListBoxItem)?.Tag is LanguageItemViewModel language) || ViewModel == null)
            {
                return;
            }

            ViewModel.SelectedLanguage = language;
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
