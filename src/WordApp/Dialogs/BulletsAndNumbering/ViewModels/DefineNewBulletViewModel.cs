/*
 * Drives the dialog that defines a bullet for one list level, and edits that level's
 * NumberLevelDefinitionEditor in place. The user can pick a symbol through SymbolDialog, a picture
 * file, or an alignment. Each choice writes to the level editor and then redraws Preview from the
 * shared NumberDefinitionEditor. Font edits run on a cloned span editor that reaches the level
 * only when it is assigned back. IsSelectFontEnable depends on whether the level has a picture
 * bullet, so its change is announced after each symbol or picture choice.
 */
using DocumentFormat.OpenXml.Vml;
using MiraLor;
using MiraLor.Controls.SideBars.ThemesSideBar;
using MiraLor.FileDialogs;
using MiraLor.Preferences;
using MiraLor.Utils;
using quarefen.wordbe;
using OfficeSuite.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using WordApp.Dialogs.FontEdit;
using WordApp.DocProperties;
using Prism.Commands;
using DelegateCommand = Prism.Commands.DelegateCommand;
using System;
using System.Windows.Input;
using System.Web;
using OfficeSuite;
using WindowAdapter = QuareFen.Wpf.Dialogs.WindowAdapter;

namespace WordApp.Dialogs.BulletsAndNumbering.ViewModels
{
  public class DefineNewBulletViewModel : DefineNewListBaseViewModel
  {
    /// <summary>
    /// Fallback font and symbol code that the symbol dialog starts on when the level has a picture
    /// bullet, because there is no current symbol to preselect.
    /// </summary>
    private const int DefaultSymbol = 183;
    private const string DefaultFontName = "Symbol";
    private const float DefaultFontSize = 10.0f;

    private DelegateCommand selectSymbolCommand;
    private DelegateCommand selectPictureCommand;
    private DelegateCommand selectAlignmentCommand;

    /// <summary>
    /// Editor for the single level this dialog changes. It comes from numberDefinitionEditor, so
    /// writes here show up when the whole definition is drawn for Preview.
    /// </summary>
    private NumberLevelDefinitionEditor levelEditor;
    private ImageSource preview;
    private AlignmentPair alignment;
    private int level;

    public DefineNewBulletViewModel(EditorView editor, WBEWordDocument wordDocument, WordDocumentViewModel wordDocumentViewModel, NumberDefinitionEditor numberDefinitionEditor, int level, Func<WBEListPreviewDrawer> getListPreviewDrawer)
      : base(numberDefinitionEditor, wordDocumentViewModel, wordDocument, editor, getListPreviewDrawer)
    {
      levelEditor = numberDefinitionEditor.getEditorForLevel(level);
      this.selectSymbolCommand = new DelegateCommand(SelectSymbol);
      this.selectPictureCommand = new DelegateCommand(SelectPicture);
      this.selectAlignmentCommand = new DelegateCommand(SelectAlignment);
      // Finds the list entry that matches the level's stored alignment by comparing integers;
      // First throws if no entry matches. The field is set directly, so the Alignment setter's
      // command does not run during construction.
      this.alignment = BulletAlignmentsList.First((bulletAlignment) => (int)bulletAlignment.Alignment == levelEditor.alignment.value());
      this.level = level;
      // level must already be set here, because UpdatePreview passes it to the drawer to choose
      // which level to render.
      UpdatePreview();
    }

    public ICommand SelectSymbolCommand
    {
      get { return selectSymbolCommand; }
    }

    public ICommand SelectPictureCommand
    {
      get { return selectPictureCommand; }
    }

    public ICommand SelectAlignmentCommand
    {
      get { return selectAlignmentCommand; }
    }

    public ImageSource Preview
    {
      get
      {
        return preview;
      }
      private set
      {
        SetProperty(ref preview, value);
      }
    }

    public bool IsSelectFontEnable
    {
      get
      {
        // Computed on each read, so code that changes the bullet type must raise its change
        // notification.
        return !levelEditor.hasPictureBullet();
      }
    }

    public IEnumerable<AlignmentPair> BulletAlignmentsList
    {
      get
      {
        return ListDefinition.GetAlignments();
      }
    }

    public AlignmentPair Alignment
    {
      get
      {
        return alignment;
      }
      set
      {
        // Prism runs this callback only when the value actually changed. It executes the alignment
        // command, which writes the alignment to the level and redraws the preview.
        SetProperty(ref alignment, value, () =>
        {
          SelectAlignmentCommand.Execute(alignment);
        });
      }
    }

    private void SelectSymbol()
    {
      // The font view model holds the chosen font. Its span editor is a clone, so the level's span
      // properties are not changed through it.
      var fontPropertiesViewModel = CreateFontPropertiesViewModel();

      var symbolDialogViewModel = new SymbolDialogViewModel();

      if (levelEditor.hasPictureBullet())
      {
        symbolDialogViewModel.SelectedFont = new FontListItemViewModel(DefaultFontName, FontListItemViewModel.EFontListItemType.SYSTEM, FontScriptType.Undefined, FontListItemViewModel.EFontListItemCollection.Symbols);
        symbolDialogViewModel.SelectedSymbol = DefaultSymbol;
      }
      else
      {
        symbolDialogViewModel.SelectedFont = fontPropertiesViewModel.EditFont.Value;
        symbolDialogViewModel.SelectedSymbol = levelEditor.getSymbolCode();
      }

      var symbolDialog = new SymbolDialog { DataContext = symbolDialogViewModel };
      var result = symbolDialog.ShowDialog();

      if (result == true)
      {
        fontPropertiesViewModel.EditFont.Value = symbolDialogViewModel.SelectedFont;
        // Alignment is written again with the new symbol so the level keeps the dialog's current
        // choice.
        levelEditor.alignment.setValue((int)this.Alignment.Alignment);

        // -1 means no selection. When both a grid symbol and a recent symbol are selected, both
        // calls run and the recent symbol is applied last. Either way the font name comes from the
        // dialog's chosen font.
        if (symbolDialogViewModel.SelectedSymbol != -1)
        {
          levelEditor.setNumberingSymbol(symbolDialogViewModel.SelectedSymbol, fontPropertiesViewModel.EditFont.Value.FontName);
        }

        if (symbolDialogViewModel.SelectedRecentSymbol != -1)
        {
          levelEditor.setNumberingSymbol(symbolDialogViewModel.SelectedRecentSymbol, fontPropertiesViewModel.EditFont.Value.FontName);
        }

        UpdatePreview();

        RaisePropertyChanged(nameof(IsSelectFontEnable));
      }
    }

    private void SelectPicture()
    {
      // The file selector starts from the application's last picture location. If the selection is
      // cancelled, nothing changes.
      var fileSelector = new OpenFileSelector(MSApplication.Current.LastOpenedPictureStore);

      string filter = LocalizersRegistry.Localize("AllPicturesFilter");

      if (fileSelector.TryGetFileName(filter, out string fileName))
      {
        // The MIME type is looked up from the file name's extension and stored with the picture
        // bullet.
        string mimeType = MimeMapping.GetMimeMapping(fileName);
        levelEditor.setPictureBullet(fileName, mimeType);
        levelEditor.alignment.setValue((int)this.Alignment.Alignment);
        UpdatePreview();

        RaisePropertyChanged(nameof(IsSelectFontEnable));
      }
    }

    /// <summary>
    /// Changes made through the returned view model reach the level only if the caller passes it
    /// back to UpdateSpanPropertiesEditor.
    /// </summary>
    public FontPropertiesViewModel CreateFontPropertiesViewModel()
    {
      SpanPropertiesEditor spanPropertiesEditor = levelEditor.spanPropsEditor.clone();
      return new FontPropertiesViewModel(wordDocumentViewModel, editor, spanPropertiesEditor, false);
    }

    public void UpdateSpanPropertiesEditor(FontPropertiesViewModel fontPropertiesEditor)
    {
      // Completes the clone, edit and commit round that CreateFontPropertiesViewModel starts, then
      // redraws.
      levelEditor.spanPropsEditor = fontPropertiesEditor.SpanPropertiesEditor;
      UpdatePreview();
    }

    private void SelectFont()
    {
      // Works on a clone so that cancelling the font dialog leaves the level unchanged. The clone
      // is assigned back only when the dialog returns true.
      SpanPropertiesEditor spanPropertiesEditor = levelEditor.spanPropsEditor.clone();
      var fontPropertiesViewModel = new FontPropertiesViewModel(wordDocumentViewModel, editor, spanPropertiesEditor, false);

      var fontDialog = new FontDialog(true) { DataContext = fontPropertiesViewModel };
      var result = fontDialog.ShowDialog();

      if (result == true)
      {
        levelEditor.spanPropsEditor = spanPropertiesEditor;
        UpdatePreview();
      }
    }

    private void SelectAlignment()
    {
      // Reached through SelectAlignmentCommand from the Alignment setter. The AlignmentPair's enum
      // is stored on the level as an int.
      levelEditor.alignment.setValue((int)this.Alignment.Alignment);
      UpdatePreview();
    }

    private void UpdatePreview()
    {
      // A drawer is taken from the factory on each refresh and disposed at the end of the using
      // block. It renders the first three values of this level from the whole definition, at the
      // current screen DPI.
      using (var drawer = GetListPreviewDrawer())
      {
        drawer.setEditor(numberDefinitionEditor);
        Preview = drawer.getPreview(ListPreviewType.firstThreeValuesOfLevelWide, UIHelper.GetCurrentDPI(), level);
      }
    }
  }
}
