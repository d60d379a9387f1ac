using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe;

namespace WordApp.Dialogs.BulletsAndNumbering.ViewModels
{
  /// <summary>
  /// Edits a list of nine levels: the level chosen in Levels is edited as in the number format
  /// dialog, with the character that follows its number (tab, space or nothing); the preview
  /// shows all the levels.
  /// </summary>
  public class DefineNewMultilevelListViewModel : DefineNewNumberFormatViewModel
  {
    private const int LevelCount = 9;

    public DefineNewMultilevelListViewModel(WBEWordDocument wordDocument, EditorView editor, WordDocumentViewModel wordDocumentViewModel,
      NumberDefinitionEditor numberDefinitionEditor, int level, Func<WBEListPreviewDrawer> getListPreviewDrawer)
      : base(wordDocument, numberDefinitionEditor, editor, wordDocumentViewModel, Math.Min(level, LevelCount - 1), getListPreviewDrawer)
    {
    }

    protected override ListPreviewType PreviewType => ListPreviewType.allLevelsOfList;

    /// <summary>The levels, numbered from 1 as the dialog shows them.</summary>
    public IEnumerable<int> Levels => Enumerable.Range(1, LevelCount);

    /// <summary>The level being edited, numbered from 1.</summary>
    public int SelectedLevel
    {
      get { return Level + 1; }
      set
      {
        if (value >= 1 && value <= LevelCount && value != Level + 1)
        {
          SetLevel(value - 1);
          RaisePropertyChanged(nameof(SelectedLevel));
        }
      }
    }

    public IEnumerable<SuffixPair> Suffixes => ListDefinition.GetListSuffixes();

    /// <summary>What follows the number of the level.</summary>
    public SuffixPair Suffix
    {
      get
      {
        int suffix = LevelEditor.suffix.hasValue() ? LevelEditor.suffix.value() : 0;
        return Suffixes.FirstOrDefault(pair => (int)pair.Suffix == suffix);
      }
      set
      {
        if (value != null)
        {
          LevelEditor.suffix.setValue((int)value.Suffix);
          LevelChanged();
        }
      }
    }

    protected override void LevelChanged()
    {
      RaisePropertyChanged(nameof(Suffix));
      base.LevelChanged();
    }
  }
}
