/*
 * Lookup from placeholder name to display value behind IReplacements. The constructor copies the
 * given dictionary, so later changes by the caller do not affect it, and keys use default
 * case-sensitive string comparison.
 */
using System.Collections.Generic;
using System.Linq;

namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
  public class Replacements : IReplacements
  {
    private readonly Dictionary<string, string> replacements;

    public Replacements(IDictionary<string, string> replacements)
    {
      this.replacements = replacements.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }

    public bool TryFindReplace(string replaceName, out string replaceValue)
    {
      return replacements.TryGetValue(replaceName, out replaceValue);
    }

    public IEnumerable<string> ReplaceNames
    {
      get { return replacements.Keys; }
    }
  }
}
