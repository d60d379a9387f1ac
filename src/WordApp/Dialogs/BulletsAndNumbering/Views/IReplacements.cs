/*
 * Exposes replacement names and a try-style lookup of a value by name.
 */
using System.Collections.Generic;

namespace WordApp.Dialogs.BulletsAndNumbering.Views;

public interface IReplacements
{
    IEnumerable<string> ReplaceNames { get; }

    bool TryFindReplace(string replaceName, out string replaceValue);
}
