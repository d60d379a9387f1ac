// Stands in for the native document engine: the spell checker a document uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WeCantSpell.Hunspell;

namespace quarefen.wordbe
{
    /// <summary>
    /// Checks words with the Hunspell dictionary of their language (WeCantSpell.Hunspell), read
    /// from <see cref="DictionaryFolder"/>. Words in the user dictionary (one for all documents)
    /// or ignored are correct; a language without a dictionary has no misspelled words.
    /// </summary>
    public partial class SpellChecker : IDisposable
    {
        private static readonly HashSet<string> SharedUserDictionary = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
        internal HashSet<string> UserDictionary => SharedUserDictionary;
        internal readonly HashSet<string> Ignored = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
        internal string DefaultLanguage = "en-US";

        /// <summary>
        /// The folder of the dictionaries (en_US.dic and en_US.aff ...): the environment variable
        /// OFFICESUITE_HUNSPELL_DIR, or the folder of Debian's hunspell-en-us.
        /// </summary>
        internal static string DictionaryFolder => Environment.GetEnvironmentVariable("OFFICESUITE_HUNSPELL_DIR") ?? "/usr/share/hunspell";

        private static readonly Dictionary<string, WordList> Dictionaries = new Dictionary<string, WordList>();

        /// <summary>
        /// The languages ("en-US") whose dictionaries are present.
        /// </summary>
        internal static IEnumerable<string> Languages => !System.IO.Directory.Exists(DictionaryFolder) ? Enumerable.Empty<string>()
            : System.IO.Directory.GetFiles(DictionaryFolder, "*.dic").Where(f => System.IO.File.Exists(System.IO.Path.ChangeExtension(f, ".aff")))
                .Select(f => System.IO.Path.GetFileNameWithoutExtension(f).Replace('_', '-'));

        /// <summary>
        /// The dictionary of a language (a language code, or 0 for the default language), loaded
        /// once; null when it is not present.
        /// </summary>
        private WordList DictionaryOf(int languageCode)
        {
            string language = languageCode > 0 ? CultureInfo.GetCultureInfo(languageCode).Name : DefaultLanguage;
            string path = System.IO.Path.Combine(DictionaryFolder, language.Replace('-', '_') + ".dic");
            lock (Dictionaries)
            {
                if (!Dictionaries.TryGetValue(path, out WordList dictionary))
                {
                    dictionary = System.IO.File.Exists(path) && System.IO.File.Exists(System.IO.Path.ChangeExtension(path, ".aff")) ? WordList.CreateFromFiles(path) : null;
                    Dictionaries[path] = dictionary;
                }
                return dictionary;
            }
        }

        /// <summary>
        /// True when a word is spelled right in its language (every word, lacking a dictionary).
        /// </summary>
        internal virtual bool IsCorrect(string word, int languageCode)
        {
            return UserDictionary.Contains(word) || Ignored.Contains(word) || (DictionaryOf(languageCode)?.Check(word) ?? true);
        }

        internal IEnumerable<string> Suggestions(string word, int languageCode)
        {
            return DictionaryOf(languageCode)?.Suggest(word) ?? Enumerable.Empty<string>();
        }

        public virtual void Dispose()
        {
        }
    }
}
