using System.Globalization;
using System.Resources;

namespace OfficeSuite.Localization
{
    /// <summary>
    /// Looks up the application's strings by key in the suite's resource file.
    /// </summary>
    public static class LocalizersRegistry
    {
        private static readonly ResourceManager Strings =
            new ResourceManager("OfficeSuite.Localization.Strings", typeof(LocalizersRegistry).Assembly);

        /// <summary>
        /// The string of the key in the current UI language (English when the resource file has
        /// no other); null for a key the file does not hold.
        /// </summary>
        public static string Localize(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            return Strings.GetString(key, CultureInfo.CurrentUICulture);
        }
    }
}
