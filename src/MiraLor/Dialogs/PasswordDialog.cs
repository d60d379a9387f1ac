using System.Windows;
using System.Windows.Controls;
using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// Asks for the password of a protected document. After ShowDialog, DialogResult is true
    /// when the user confirmed, and <see cref="UserPassword"/> holds what was typed.
    /// </summary>
    public class PasswordDialog : Window
    {
        private readonly PasswordBox _passwordBox;

        /// <summary>
        /// A null owner puts the dialog over the application's main window.
        /// </summary>
        public PasswordDialog(Window owner)
        {
            Title = LocalizersRegistry.Localize("PasswordDialog_Title") ?? MSApplication.ApplicationName ?? string.Empty;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            owner = owner ?? Application.Current?.MainWindow;
            if (owner != null && owner.IsVisible)
            {
                Owner = owner;
            }

            var panel = new StackPanel { Margin = new Thickness(16), MinWidth = 300 };
            panel.Children.Add(new TextBlock
            {
                Text = LocalizersRegistry.Localize("PasswordDialog_Message") ?? string.Empty,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8),
            });

            _passwordBox = new PasswordBox();
            panel.Children.Add(_passwordBox);

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 16, 0, 0) };
            var ok = new Button { Content = LocalizersRegistry.Localize("GeneralDialog_OK"), IsDefault = true, MinWidth = 80 };
            ok.Click += (sender, e) => DialogResult = true;
            var cancel = new Button { Content = LocalizersRegistry.Localize("GeneralDialog_Cancel"), IsCancel = true, MinWidth = 80, Margin = new Thickness(8, 0, 0, 0) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            panel.Children.Add(buttons);

            Content = panel;
            Loaded += (sender, e) => _passwordBox.Focus();
        }

        public string UserPassword => _passwordBox.Password;
    }
}
