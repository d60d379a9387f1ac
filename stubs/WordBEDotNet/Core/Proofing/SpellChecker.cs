// Stands in for the native document engine: the spell checker a document uses.
using System;
using System.Collections.Generic;

namespace quarefen.wordbe
{
    /// <summary>
    /// Checks words. The stand-in has no dictionary: it knows only the words added to its user
    /// dictionary and the ones to ignore, and reports no misspelling.
    /// </summary>
    public partial class SpellChecker : IDisposable
    {
        internal readonly HashSet<string> UserDictionary = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
        internal readonly HashSet<string> Ignored = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
        internal string DefaultLanguage = "en-US";

        /// <summary>
        /// True when a word is spelled right (every word, lacking a dictionary).
        /// </summary>
        internal virtual bool IsCorrect(string word)
        {
            return true;
        }

        public virtual void Dispose()
        {
        }
    }
}
