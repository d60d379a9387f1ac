using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OfficeSuite.Localization
{
    /// <summary>
    /// The languages of the keyboard layouts installed on the system.
    /// </summary>
    public static class LanguageCodes
    {
        /// <summary>
        /// The installed input languages; each one's Culture names its keyboard layout
        /// (KeyboardLayoutId).
        /// </summary>
        public static IEnumerable<InputLanguage> GetCurrentKeyboardLanguages()
        {
            return InputLanguage.InstalledInputLanguages.Cast<InputLanguage>();
        }
    }
}
