using System;
using System.Globalization;
using System.Linq;

namespace OfficeSuite.Localization
{
    /// <summary>
    /// Gives the language of the user interface as a language and region code such as "en-US":
    /// the current UI culture when the application has strings for it, otherwise English.
    /// </summary>
    public class FourLetterLanguageProvider
    {
        private const string DefaultCode = "en-US";

        /// <summary>
        /// The UI languages the resource file serves.
        /// </summary>
        private static readonly string[] SupportedCodes = { DefaultCode };

        public static FourLetterLanguageProvider Instance { get; } = new FourLetterLanguageProvider();

        public string Code
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string code = SupportedCodes.FirstOrDefault(c => string.Equals(c, culture.Name, StringComparison.OrdinalIgnoreCase))
                    ?? SupportedCodes.FirstOrDefault(c => c.StartsWith(culture.TwoLetterISOLanguageName + "-", StringComparison.OrdinalIgnoreCase));
                return code ?? DefaultCode;
            }
        }
    }
}
