using System.Windows;
using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// Asks for the password of a protected document. After ShowDialog, DialogResult is true
    /// when the user confirmed, and <see cref="UserPassword"/> holds what was typed.
    /// </summary>
    public partial class PasswordDialog : QuareFen.Wpf.Dialogs.DialogWindow
    {
        /// <summary>
        /// A null owner leaves the dialog over the application's active window.
        /// </summary>
        public PasswordDialog(Window owner)
        {
            InitializeComponent();
            Title = LocalizersRegistry.Localize("PasswordDialog_Title") ?? MSApplication.ApplicationName ?? string.Empty;

            if (owner != null && owner.IsVisible)
            {
                Owner = owner;
            }

            Loaded += (sender, e) => xPasswordBox.Focus();
        }

        public string UserPassword => xPasswordBox.Password;

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
