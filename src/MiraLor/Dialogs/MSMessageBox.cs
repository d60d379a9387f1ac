/*
 * Shows a WPF message box using the application's own button, icon and result enums. Every
 * overload forwards to the owner-taking Show. That method picks an owner, maps the button and icon
 * to their WPF counterparts, shows the box and maps the pressed button back. No state is kept
 * between calls.
 */
using System.Windows;

namespace MiraLor
{
    /// <summary>
    /// The application's message box. Without an owner it is shown over the application's main
    /// window when there is one.
    /// </summary>
    public static class MSMessageBox
    {
        public static MSMessageBoxResult Show(string message, string caption)
        {
            // An OK-only box with no icon.
            return Show(null, message, caption, MSMessageBoxButton.OK, MSMessageBoxImage.None);
        }

        public static MSMessageBoxResult Show(string message, string caption, MSMessageBoxButton button, MSMessageBoxImage image)
        {
            return Show(null, message, caption, button, image);
        }

        /// <summary>
        /// The automation id names the message box for UI automation; the box itself is the same.
        /// </summary>
        public static MSMessageBoxResult Show(string message, string caption, MSMessageBoxButton button, MSMessageBoxImage image, string automationId)
        {
            return Show(null, message, caption, button, image);
        }

        public static MSMessageBoxResult Show(Window owner, string message, string caption, MSMessageBoxButton button, MSMessageBoxImage image)
        {
            // A null owner falls back to the main window; Application.Current is null outside a
            // running WPF application, so owner may stay null.
            if (owner == null)
            {
                owner = Application.Current?.MainWindow;
            }

            // Only a visible owner is passed to WPF; no owner or an invisible one shows the box
            // unowned. A null caption becomes an empty string.
            MessageBoxResult result = owner != null && owner.IsVisible
                ? MessageBox.Show(owner, message, caption ?? string.Empty, ToButton(button), ToImage(image))
                : MessageBox.Show(message, caption ?? string.Empty, ToButton(button), ToImage(image));

            return ToResult(result);
        }

        /// <summary>
        /// OK, its alias MSMessageBoxOK and any value without a case map to OK.
        /// </summary>
        private static MessageBoxButton ToButton(MSMessageBoxButton button)
        {
            switch (button)
            {
                case MSMessageBoxButton.OKCancel:
                    return MessageBoxButton.OKCancel;
                case MSMessageBoxButton.YesNo:
                    return MessageBoxButton.YesNo;
                case MSMessageBoxButton.YesNoCancel:
                    return MessageBoxButton.YesNoCancel;
                default:
                    return MessageBoxButton.OK;
            }
        }

        /// <summary>
        /// Asterisk and ERROR share values with Information and Error, so they hit those cases;
        /// None and unlisted values map to None.
        /// </summary>
        private static MessageBoxImage ToImage(MSMessageBoxImage image)
        {
            switch (image)
            {
                case MSMessageBoxImage.Information:
                    return MessageBoxImage.Information;
                case MSMessageBoxImage.Question:
                    return MessageBoxImage.Question;
                case MSMessageBoxImage.Warning:
                    return MessageBoxImage.Warning;
                case MSMessageBoxImage.Error:
                    return MessageBoxImage.Error;
                default:
                    return MessageBoxImage.None;
            }
        }

        /// <summary>
        /// WPF's None and any unlisted result come back as None, so this mapping never returns
        /// YesToAll.
        /// </summary>
        private static MSMessageBoxResult ToResult(MessageBoxResult result)
        {
            switch (result)
            {
                case MessageBoxResult.OK:
                    return MSMessageBoxResult.OK;
                case MessageBoxResult.Cancel:
                    return MSMessageBoxResult.Cancel;
                case MessageBoxResult.Yes:
                    return MSMessageBoxResult.Yes;
                case MessageBoxResult.No:
                    return MSMessageBoxResult.No;
                default:
                    return MSMessageBoxResult.None;
            }
        }
    }
}
