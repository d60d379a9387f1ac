using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using OfficeSuite.Localization;

namespace MiraLor.Controls.Dialogs.AIAssistant
{
    /// <summary>
    /// The AI assistant dialog, bound to an AIAssistantViewModel: the text, a button that asks
    /// for the rewritten text, the rewritten text or the message why there is none, and Insert and
    /// Cancel. Insert closes the dialog with true, and is enabled only once there is a rewritten
    /// text.
    /// </summary>
    public class AIAssistantDialog : Window
    {
        public AIAssistantDialog()
        {
            Title = Text("AIAssistantDialogTitle", "AI Assistant");
            Width = 520;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Owner = Application.Current?.MainWindow;
            ShowInTaskbar = false;

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(ReadOnlyBox("Text"));

            var paraphrase = new Button
            {
                Content = Text("AIAssistantParaphrase", "Paraphrase"),
                Margin = new Thickness(0, 8, 0, 8),
                HorizontalAlignment = HorizontalAlignment.Left,
                Padding = new Thickness(12, 2, 12, 2)
            };
            paraphrase.SetBinding(Button.CommandProperty, new Binding("ParaphraseCommand"));
            panel.Children.Add(paraphrase);

            panel.Children.Add(ReadOnlyBox("ParaphrasedText"));

            var message = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) };
            message.SetBinding(TextBlock.TextProperty, new Binding("Message"));
            panel.Children.Add(message);

            var buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 12, 0, 0)
            };
            var insert = new Button { Content = Text("AIAssistantInsert", "Insert"), MinWidth = 80, IsDefault = true };
            insert.SetBinding(IsEnabledProperty, new Binding("HasParaphrasedText"));
            insert.Click += (s, e) => DialogResult = true;
            var cancel = new Button
            {
                Content = Text("AIAssistantCancel", "Cancel"),
                MinWidth = 80,
                IsCancel = true,
                Margin = new Thickness(8, 0, 0, 0)
            };
            buttons.Children.Add(insert);
            buttons.Children.Add(cancel);
            panel.Children.Add(buttons);

            Content = panel;
        }

        private static TextBox ReadOnlyBox(string path)
        {
            var box = new TextBox
            {
                IsReadOnly = true,
                TextWrapping = TextWrapping.Wrap,
                MinHeight = 80,
                MaxHeight = 200,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            box.SetBinding(TextBox.TextProperty, new Binding(path) { Mode = BindingMode.OneWay });
            return box;
        }

        private static string Text(string key, string fallback)
        {
            return LocalizersRegistry.Localize(key) ?? fallback;
        }
    }
}
