using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using MiraLor.Utils;
using Prism.Commands;
using quarefen.wordbe;
using WordApp.Dialogs.FontEdit;
using WordApp.DocProperties;

namespace WordApp.Dialogs.BulletsAndNumbering.ViewModels
{
  /// <summary>
  /// Edits the number of one level of a list: its number style (1, 2, 3; a, b, c ...), the
  /// format around it ("%1." where %1 stands for the number), its alignment and font. Every
  /// change goes into the list definition being edited and redraws the preview; the caller
  /// applies the definition when the dialog closes with OK.
  /// </summary>
  public class DefineNewNumberFormatViewModel : DefineNewListBaseViewModel
  {
    private readonly DelegateCommand selectFontCommand;

    private NumberLevelDefinitionEditor levelEditor;
    private int level;
    private ImageSource preview;

    public DefineNewNumberFormatViewModel(WBEWordDocument wordDocument, NumberDefinitionEditor numberDefinitionEditor, EditorView editor,
      WordDocumentViewModel wordDocumentViewModel, int level, Func<WBEListPreviewDrawer> getListPreviewDrawer)
      : base(numberDefinitionEditor, wordDocumentViewModel, wordDocument, editor, getListPreviewDrawer)
    {
      this.selectFontCommand = new DelegateCommand(SelectFont);
      SetLevel(Math.Max(0, level));
    }

    /// <summary>The level being edited (0 for the first).</summary>
    protected int Level => level;

    protected NumberLevelDefinitionEditor LevelEditor => levelEditor;

    /// <summary>The preview kind; the multilevel dialog shows every level.</summary>
    protected virtual ListPreviewType PreviewType => ListPreviewType.firstThreeValuesOfLevelWide;

    public ICommand SelectFontCommand => selectFontCommand;

    public ImageSource Preview
    {
      get { return preview; }
      private set { SetProperty(ref preview, value); }
    }

    public IEnumerable<NumberStylePair> NumberStyles => ListDefinition.GetNumberStyles();

    public IEnumerable<AlignmentPair> Alignments => ListDefinition.GetAlignments();

    /// <summary>
    /// The numbers of the levels, by placeholder (%1 ... %9), for the format box.
    /// </summary>
    public IDictionary<string, string> Replacements => ListDefinition.GetLevelsReplacements(numberDefinitionEditor);

    /// <summary>
    /// The number style of the level; null while it has one the list does not offer.
    /// </summary>
    public NumberStylePair SelectedNumberStyle
    {
      get
      {
        return levelEditor.numberFormat.hasValue()
          ? NumberStyles.FirstOrDefault(style => (int)style.Style == levelEditor.numberFormat.value())
          : null;
      }
      set
      {
        if (value != null)
        {
          levelEditor.numberFormat.setValue((int)value.Style);
          LevelChanged();
        }
      }
    }

    /// <summary>
    /// The text of the level's number, where %1 ... %9 stand for the numbers of the levels
    /// ("%1." gives 1., 2., 3.).
    /// </summary>
    public string NumberFormat
    {
      get { return levelEditor.levelText.hasValue() ? levelEditor.levelText.value() : string.Empty; }
      set
      {
        levelEditor.levelText.setValue(value ?? string.Empty);
        LevelChanged();
      }
    }

    public AlignmentPair Alignment
    {
      get
      {
        int alignment = levelEditor.alignment.hasValue() ? levelEditor.alignment.value() : 0;
        return Alignments.FirstOrDefault(pair => (int)pair.Alignment == alignment);
      }
      set
      {
        if (value != null)
        {
          levelEditor.alignment.setValue((int)value.Alignment);
          LevelChanged();
        }
      }
    }

    /// <summary>
    /// Moves the editing to another level of the list.
    /// </summary>
    protected void SetLevel(int newLevel)
    {
      level = newLevel;
      levelEditor = numberDefinitionEditor.getEditorForLevel(newLevel);
      LevelChanged();
    }

    /// <summary>
    /// Tells the bindings that the level's values changed, and redraws the preview.
    /// </summary>
    protected virtual void LevelChanged()
    {
      RaisePropertyChanged(nameof(SelectedNumberStyle));
      RaisePropertyChanged(nameof(NumberFormat));
      RaisePropertyChanged(nameof(Alignment));
      RaisePropertyChanged(nameof(Replacements));
      UpdatePreview();
    }

    private void SelectFont()
    {
      SpanPropertiesEditor spanPropertiesEditor = levelEditor.spanPropsEditor.clone();
      var fontPropertiesViewModel = new FontPropertiesViewModel(wordDocumentViewModel, editor, spanPropertiesEditor, false);

      var fontDialog = new FontDialog(true) { DataContext = fontPropertiesViewModel };
      if (fontDialog.ShowDialog() == true)
      {
        levelEditor.spanPropsEditor = spanPropertiesEditor;
        UpdatePreview();
      }
    }

    private void UpdatePreview()
    {
      // The drawer is disposed after each preview, so the factory gives a new one every time.
      using (var drawer = GetListPreviewDrawer())
      {
        drawer.setEditor(numberDefinitionEditor);
        Preview = drawer.getPreview(PreviewType, UIHelper.GetCurrentDPI(), level);
      }
    }
  }
}
