using System.Windows;
using System.Windows.Controls;
using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// Lets the user pick the language text is marked with (its DataContext is a
    /// <see cref="LanguageDialogViewModel"/>). DialogResult is true when a language was chosen.
    /// </summary>
    public class LanguageDialog : Window
    {
        private readonly ListBox _languages;

        /// <summary>
        /// For the document (isWord) the dialog marks the selected text; otherwise it sets the
        /// language of a style.
        /// </summary>
        public LanguageDialog(bool isWord)
        {
            Title = LocalizersRegistry.Localize("LanguageDialog_Title") ?? string.Empty;
            Width = 360;
            Height = 460;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (Application.Current?.MainWindow != null && Application.Current.MainWindow != this && Application.Current.MainWindow.IsVisible)
            {
                Owner = Application.Current.MainWindow;
            }

            var panel = new DockPanel { Margin = new Thickness(12) };

            var label = new TextBlock
            {
                Text = LocalizersRegistry.Localize(isWord ? "LanguageDialog_MarkSelectedTextAs" : "LanguageDialog_StyleLanguage"),
                Margin = new Thickness(0, 0, 0, 8),
            };
            DockPanel.SetDock(label, Dock.Top);
            panel.Children.Add(label);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            var ok = new Button { Content = LocalizersRegistry.Localize("GeneralDialog_OK"), IsDefault = true, MinWidth = 80 };
            ok.Click += (sender, e) => Confirm();
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button { Content = LocalizersRegistry.Localize("GeneralDialog_Cancel"), IsCancel = true, MinWidth = 80, Margin = new Thickness(8, 0, 0, 0) });
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);

            _languages = new ListBox();
            _languages.MouseDoubleClick += (sender, e) => Confirm();
            panel.Children.Add(_languages);

            Content = panel;
            DataContextChanged += (sender, e) => Fill();
        }

        private LanguageDialogViewModel ViewModel => DataContext as LanguageDialogViewModel;

        /// <summary>
        /// Lists the recent languages, a line, then all languages; a spell-checked language shows
        /// a check mark after its name.
        /// </summary>
        private void Fill()
        {
            _languages.Items.Clear();
            if (ViewModel == null)
            {
                return;
            }

            foreach (var language in ViewModel.RecentLanguages)
            {
                _languages.Items.Add(CreateItem(language));
            }

            if (ViewModel.RecentLanguages.Count > 0)
            {
                _languages.Items.Add(new Separator());
            }

            foreach (var language in ViewModel.Languages)
            {
                ListBoxItem item = CreateItem(language);
                _languages.Items.Add(item);
                if (language == ViewModel.SelectedLanguage)
                {
                    _languages.SelectedItem = item;
                    _languages.ScrollIntoView(item);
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
            if (!((_languages.SelectedItem as ListBoxItem)?.Tag is LanguageItemViewModel language) || ViewModel == null)
            {
                return;
            }

            ViewModel.SelectedLanguage = language;
            ViewModel.Accept();
            DialogResult = true;
        }
    }
}
