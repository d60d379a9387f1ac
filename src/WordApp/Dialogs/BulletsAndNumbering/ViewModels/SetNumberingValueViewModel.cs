using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using quarefen.wordbe;

namespace WordApp.Dialogs.BulletsAndNumbering.ViewModels
{
  /// <summary>
  /// The set numbering value dialog: start a new list at a value, continue the previous list, or
  /// advance the current list (skip numbers) to a value. The value goes into the start of the
  /// list level's editor, where the caller reads it when the dialog closes with OK.
  /// </summary>
  public class SetNumberingValueViewModel : BindableBase
  {
    private readonly NumberLevelDefinitionEditor levelEditor;
    private readonly int nextValueOfPreviousList;
    private readonly int firstAdvancedValue;

    private NumberingListOptions numberingList;
    private DelegateCommand increaseCommand;
    private DelegateCommand decreaseCommand;

    /// <param name="levelEditor">The level of the list (of numberDefinitionEditor) the cursor is on, at level.</param>
    /// <param name="nextValueOfPreviousList">The value the item gets when it continues the previous list; below 1 when there is none.</param>
    /// <param name="firstAdvancedValue">The lowest value the current list can be advanced to.</param>
    /// <param name="currentValue">The value of the item at the cursor.</param>
    /// <param name="isAdvancedValue">Whether the item at the cursor already skips numbers.</param>
    public SetNumberingValueViewModel(NumberDefinitionEditor numberDefinitionEditor, NumberLevelDefinitionEditor levelEditor,
      int nextValueOfPreviousList, int firstAdvancedValue, int currentValue, bool isAdvancedValue, int level)
    {
      this.levelEditor = levelEditor;
      this.nextValueOfPreviousList = nextValueOfPreviousList;
      this.firstAdvancedValue = firstAdvancedValue;
      numberingList = isAdvancedValue ? NumberingListOptions.AdvanceValue : NumberingListOptions.StartNew;
      levelEditor.start.setValue(currentValue);
    }

    /// <summary>What OK does with the list.</summary>
    public NumberingListOptions NumberingList
    {
      get { return numberingList; }
      set
      {
        if (SetProperty(ref numberingList, value))
        {
          if (value == NumberingListOptions.ContinueFromPrevious && CanContinueFromPrevious)
          {
            Value = nextValueOfPreviousList;
          }
          else if (value == NumberingListOptions.AdvanceValue && Value < firstAdvancedValue)
          {
            Value = firstAdvancedValue;
          }
          RaisePropertyChanged(nameof(StartNewList));
          RaisePropertyChanged(nameof(ContinueFromPreviousList));
          RaisePropertyChanged(nameof(AdvanceValue));
          RaisePropertyChanged(nameof(CanSetValue));
        }
      }
    }

    public bool StartNewList
    {
      get { return numberingList == NumberingListOptions.StartNew; }
      set { if (value) NumberingList = NumberingListOptions.StartNew; }
    }

    public bool ContinueFromPreviousList
    {
      get { return numberingList == NumberingListOptions.ContinueFromPrevious; }
      set { if (value) NumberingList = NumberingListOptions.ContinueFromPrevious; }
    }

    /// <summary>Advance the current list instead of starting a new one.</summary>
    public bool AdvanceValue
    {
      get { return numberingList == NumberingListOptions.AdvanceValue; }
      set { NumberingList = value ? NumberingListOptions.AdvanceValue : NumberingListOptions.ContinueFromPrevious; }
    }

    /// <summary>Whether there is a previous list of this kind to continue.</summary>
    public bool CanContinueFromPrevious => nextValueOfPreviousList > 0;

    /// <summary>The value can be chosen unless the previous list is continued.</summary>
    public bool CanSetValue => numberingList != NumberingListOptions.ContinueFromPrevious;

    /// <summary>The lowest value allowed by the choice.</summary>
    public int MinValue => numberingList == NumberingListOptions.AdvanceValue ? firstAdvancedValue : 1;

    /// <summary>The value the item at the cursor gets.</summary>
    public int Value
    {
      get { return levelEditor.start.hasValue() ? levelEditor.start.value() : 1; }
      set
      {
        levelEditor.start.setValue(value < MinValue ? MinValue : value);
        RaisePropertyChanged(nameof(Value));
        RaisePropertyChanged(nameof(NumberingText));
      }
    }

    /// <summary>The value as the list writes it (1., a), iv ...).</summary>
    public string NumberingText => levelEditor.getNumberingStylePreviewText();

    public ICommand IncreaseCommand => increaseCommand ?? (increaseCommand = new DelegateCommand(() => Value = Value + 1, () => CanSetValue));

    public ICommand DecreaseCommand => decreaseCommand ?? (decreaseCommand = new DelegateCommand(() => Value = Value - 1, () => CanSetValue && Value > MinValue));
  }
}
