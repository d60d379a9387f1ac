using System.Collections.Generic;

namespace MiraLor
{
    /// <summary>
    /// The settings section of the language dialog: the languages chosen last, most recent
    /// first, by ISO name.
    /// </summary>
    public interface ILanguageDialogSettings
    {
        List<string> RecentLanguages { get; set; }
    }
}
