using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OfficeSuite.Localization
{
    /// <summary>
    /// The languages the user can type in.
    /// </summary>
    public static class LanguageCodes
    {
        /// <summary>
        /// The input languages (keyboard layouts) installed on the system, each with its culture.
        /// </summary>
        public static IEnumerable<InputLanguage> GetCurrentKeyboardLanguages()
        {
            return InputLanguage.InstalledInputLanguages.Cast<InputLanguage>();
        }
    }
}
