using System.Globalization;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiraLor.Controls
{
    /// <summary>
    /// The status bar button that names the keyboard's current input language; clicking it lets the
    /// user set the language of the text.
    /// </summary>
    public class LanguageButton : Button
    {
        public LanguageButton()
        {
            UpdateContent(InputLanguageManager.Current?.CurrentInputLanguage);
            if (InputLanguageManager.Current != null)
            {
                InputLanguageManager.Current.InputLanguageChanged += (sender, e) => UpdateContent(e.NewLanguage);
            }
        }

        private void UpdateContent(CultureInfo language)
        {
            Content = language?.DisplayName ?? CultureInfo.CurrentUICulture.DisplayName;
        }
    }
}
