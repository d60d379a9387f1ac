/*
 * Connects WPF routed commands (editing, application and the app's own Word and Office commands)
 * to actions on a bound view and view model, by creating CommandBinding objects and adding them to
 * the view's CommandBindings. BindCommands must run first: it stores the view model and view that
 * SetupBindings and every binding helper read, and ClearBindings undoes it by removing the
 * bindings before dropping those references. Each binding runs its command in the PreviewExecuted
 * phase only when IsActiveViewForCommand says this view model should respond, calls the action
 * through CallActionAndHandleError, and then marks the event handled. Whether a command is enabled
 * comes from a per-flag CanExecute handler that asks the document view model if the command's
 * CommandTypeFlags are allowed right now, sometimes ANDed with a command-specific predicate. The
 * set of supported commands lets a main-text instance step aside when a sub-text view model can
 * handle the same command.
 */
using quarefen.wordbe;
using QuareFen.Logging;
using MiraLor;
using MiraLor.Input;
using MiraLor.ResourceManagement;
using OfficeSuite.InAppProducts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WordApp.BaseWordView;

namespace WordApp.BaseWordView
{
    /// <summary>
    /// Holds the bindings one view creates, so that the same instance can remove them again.
    /// Subclasses extend the set of commands by overriding SetupBindings and can hook around every
    /// action through BeforeCallAction and AfterCallAction.
    /// </summary>
    public class ViewCommands
    {
        /// <summary>
        /// Null until BindCommands runs and again after ClearBindings. Every binding helper adds to
        /// View.CommandBindings, so none of them may be called while this is null.
        /// </summary>
        protected WordBaseView View { get; private set; } = null;
        /// <summary>
        /// Read at event time by IsActiveViewForCommand, CanExecuteCommandWithFlags and
        /// NoTrackChangesWarning, so after ClearBindings those checks treat the instance as
        /// inactive or disabled instead of reaching the old view model.
        /// </summary>
        protected WordBasePresenterViewModel ViewModel { get; private set; } = null;
        /// <summary>
        /// Every CommandBinding this instance added to the view, kept so that
        /// RemoveEditingCommandBindings can take exactly these out of View.CommandBindings and
        /// leave any others in place.
        /// </summary>
        private List<CommandBinding> _commandBindings = new List<CommandBinding>();
        /// <summary>
        /// The commands bound here. A command bound twice still appears once. Another instance
        /// reaches this set through CanHandleCommand when it decides whether to defer to this one.
        /// </summary>
        private HashSet<ICommand> _supportedCommands = new HashSet<ICommand>();

        /// <summary>
        /// A cache of CanExecute handlers indexed by the integer value of a CommandTypeFlags value.
        /// It starts as eight null slots, so a flags value used with it must cast to 0 through 7. A
        /// larger value would make the indexer throw ArgumentOutOfRangeException.
        /// </summary>
        private List<CanExecuteRoutedEventHandler> _canExecuteHandlers = new List<CanExecuteRoutedEventHandler>(Enumerable.Repeat<CanExecuteRoutedEventHandler>(null, 8));

        /// <summary>
        /// Entry point. It stores the pair before SetupBindings because SetupBindings and every
        /// BindEditingCommand overload read View and ViewModel.
        /// </summary>
        public void BindCommands(WordBasePresenterViewModel viewModel, WordBaseView view)
        {
            ViewModel = viewModel;
            View = view;
            SetupBindings();
        }

        /// <summary>
        /// Removes the bindings while View is still set, then releases both references. Nulling
        /// them first would make RemoveEditingCommandBindings dereference a null View whenever
        /// bindings exist.
        /// </summary>
        public void ClearBindings()
        {
            RemoveEditingCommandBindings();
            View = null;
            ViewModel = null;
        }

        /// <summary>
        /// Registers the base set of commands. Method groups such as VM.MoveToLineStart or
        /// View.GotoBookmark are turned into delegates here, so they stay tied to the view and view
        /// model present at bind time. Lambdas such as () =&gt; VM.CanPaste read the property anew
        /// each time they run.
        /// </summary>
        protected virtual void SetupBindings()
        {
            // A local copy captured by the lambdas below, so they keep pointing at the view model
            // that was bound even after ClearBindings sets the ViewModel property to null.
            var VM = ViewModel;
            // The arrow bindings differ only in two booleans. Across the sixteen calls, the Select
            // commands pass true as the first and the ByWord or ByParagraph commands pass true as
            // the second. For example, SelectRightByWord passes (KeyRight, true, true).
            BindEditingCommand(EditingCommands.MoveLeftByCharacter, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyLeft, false, false); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveRightByCharacter, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyRight, false, false); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveUpByLine, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyUp, false, false); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveDownByLine, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyDown, false, false); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectLeftByCharacter, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyLeft, true, false); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectRightByCharacter, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyRight, true, false); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectUpByLine, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyUp, true, false); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectDownByLine, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyDown, true, false); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveLeftByWord, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyLeft, false, true); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveRightByWord, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyRight, false, true); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveUpByParagraph, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyUp, false, true); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveDownByParagraph, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyDown, false, true); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectLeftByWord, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyLeft, true, true); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectRightByWord, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyRight, true, true); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectUpByParagraph, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyUp, true, true); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectDownByParagraph, () => { VM.InvokeArrow(WordBasePresenterViewModel.ArrowKey.KeyDown, true, true); }, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveToDocumentStart, View.GoToTopCommand, CommandTypeFlags.LoadingCommand);
            // Moving to the document end and selecting to it use ReadCommand, while moving to the
            // start uses LoadingCommand. The flag only chooses which cached handler asks
            // DocumentViewModel.CanExecuteCommandWithFlags.
            BindEditingCommand(EditingCommands.MoveToDocumentEnd, View.GoToBottomCommand, CommandTypeFlags.ReadCommand);
            BindEditingCommand(EditingCommands.MoveToLineStart, VM.MoveToLineStart, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveToLineEnd, VM.MoveToLineEnd, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveDownByPage, VM.MoveDownByPage, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.MoveUpByPage, VM.MoveUpByPage, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectToDocumentStart, VM.SelectToDocumentStart, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectToDocumentEnd, VM.SelectToDocumentEnd, CommandTypeFlags.ReadCommand);
            BindEditingCommand(EditingCommands.SelectToLineStart, VM.SelectToLineStart, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectToLineEnd, VM.SelectToLineEnd, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectDownByPage, VM.SelectDownByPage, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(EditingCommands.SelectUpByPage, VM.SelectUpByPage, CommandTypeFlags.LoadingCommand);
            // Both the WPF SelectAll and the Office SelectAll route to the same view model method,
            // so either gesture selects the whole text.
            BindEditingCommand(ApplicationCommands.SelectAll, VM.SelectAllText, CommandTypeFlags.ReadCommand);
            BindEditingCommand(OfficeCommandsBase.SelectAll, VM.SelectAllText, CommandTypeFlags.ReadCommand);

            BindEditingCommand(WordCommands.GoToBookmark, View.GotoBookmark, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(WordCommands.ShowDebugPanel, View.GotoDebugPanel, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(WordCommands.MoreStylesSideBar, View.OpenMoreStylesSideBar, CommandTypeFlags.LoadingCommand);
            // A non-empty fourth argument makes GetCommandBinding create a
            // PremiumFeatureCommandBinding keyed by that id instead of a plain CommandBinding. The
            // same holds for the other calls that pass a string id.
            BindEditingCommand(WordCommands.ChangeThemeSideBar, View.OpenChangeThemeSideBar, CommandTypeFlags.LoadingCommand, "Themes");
            // Uses the Func<bool> overload. The command is enabled only when the flag check and
            // View.CanOpenPageBordersSidebar both return true.
            BindEditingCommand(WordCommands.PageBordersSideBar, View.OpenPageBordersSideBar, View.CanOpenPageBordersSidebar, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(WordCommands.WordCount, View.ShowWordCountDialog, CommandTypeFlags.ReadCommand);
            // Wraps View.OpenTableStyleSideBar in NoTrackChangesWarning, so the side bar opens
            // only after the document view model's table track-changes check returns true. Here
            // the command parameter is discarded and the wrapped action is passed in its place.
            BindEditingCommand(WordCommands.TableStyleSideBar, NoTrackChangesWarning, View.OpenTableStyleSideBar, View.IsTableSelected, CommandTypeFlags.ChangeCommand, "Table Style");
            BindEditingCommand(WordCommands.TableBorders, NoTrackChangesWarning, View.ShowTableBordersDialog, View.IsTableSelected, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.NoBorder, View.ClearBorders, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.OutsideBorders, View.SetOutsideBorders, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.InsideBorders, View.SetInsideBorders, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.TopBorder, View.SetTopBorder, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.BottomBorder, View.SetBottomBorder, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.LeftBorder, View.SetLeftBorder, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.RightBorder, View.SetRightBorder, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.AllBorders, View.SetAllBorders, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.RevealFormatting, View.ShowRevealFormattingDialog, CommandTypeFlags.LoadingCommand);
            // The three test operations call into the document view model. The long change
            // operation uses ChangeCommand, while the selection and clipboard ones use
            // ReadCommand.
            BindEditingCommand(WordCommands.TestLongOperation, VM.DocumentViewModel.RunLongTestOperation, CommandTypeFlags.ChangeCommand);
            BindEditingCommand(WordCommands.TestLongSelectionOperation, VM.DocumentViewModel.RunLongSelectionOperation, CommandTypeFlags.ReadCommand);
            BindEditingCommand(WordCommands.TestLongClipboardOperation, VM.DocumentViewModel.RunLongCopyOperation, CommandTypeFlags.ReadCommand);

            BindEditingCommand(WordCommands.OpenHyperlink, VM.OpenHyperlink, VM.CanEditHyperlink, CommandTypeFlags.LoadingCommand);
            BindEditingCommand(WordCommands.CopyHyperlink, VM.CopyHyperlink, VM.CanEditHyperlink, CommandTypeFlags.LoadingCommand);

            BindEditingCommand(WordCommands.ShowTableGridLines, View.ShowTableGridLines, CommandTypeFlags.LoadingCommand);
            // This is one of the few bindings that forwards the routed command's parameter
            // (e.Parameter) to its target.
            BindEditingCommand(WordCommands.ProofingOptions, (param) => { VM.DocumentViewModel.ShowProofingOptions(param); }, CommandTypeFlags.LoadingCommand);

            BindEditingCommand(WordCommands.InsertCaption, NoTrackChangesWarning, View.ShowInsertCaptionDialog, View.CanExecuteInsertCaption, CommandTypeFlags.ChangeCommand, "Insert Caption");
            BindEditingCommand(OfficeCommandsBase.Translate, View.GotoDocumentTranslate, CommandTypeFlags.LoadingCommand, "Translate");
            // Enabled only for a standard selection and tagged with a premium feature id, so its
            // binding is a PremiumFeatureCommandBinding.
            BindEditingCommand(OfficeCommandsBase.AIAssistant, View.OpenAIAssistantDialog, View.IsStandardSelection, CommandTypeFlags.LoadingCommand, "AIparaphrase");


            // Typing, clipboard, formatting, table, review and style commands are bound only when
            // the view model has a DocumentEditorCommands object. Without one, only the navigation
            // and view-level commands above exist, and the editing commands route on past this
            // view.
            if (VM.DocumentEditorCommands != null)
            {
                // Space and Shift+Space from the IME cursor share one handler, so both insert
                // through HandleSpace.
                BindEditingCommand(IMECursor.Space, VM.DocumentEditorCommands.HandleSpace, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(IMECursor.ShiftSpace, VM.DocumentEditorCommands.HandleSpace, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(EditingCommands.Backspace, VM.DocumentEditorCommands.HandleBackspace, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(EditingCommands.TabForward, VM.DocumentEditorCommands.HandleTab, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(EditingCommands.Delete, VM.DocumentEditorCommands.HandleDelete, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(EditingCommands.DeleteNextWord, VM.DocumentEditorCommands.HandleDeleteNextWord, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(EditingCommands.DeletePreviousWord, VM.DocumentEditorCommands.HandleDeletePreviousWord, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(EditingCommands.EnterLineBreak, VM.DocumentEditorCommands.InsertTextWrappingBreak, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(EditingCommands.EnterParagraphBreak, VM.DocumentEditorCommands.InsertParagraphBreak, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(EditingCommands.TabBackward, VM.DocumentEditorCommands.HandleShiftTab, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertTab, VM.DocumentEditorCommands.HandleInsertTab, CommandTypeFlags.ChangeCommand);
                // Undo and redo take their enabled state both from the ChangeCommand flag check
                // and from the document view model's CanUndo and CanRedo.
                BindEditingCommand(ApplicationCommands.Undo, VM.DocumentViewModel.Undo, VM.DocumentViewModel.CanUndo, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(OfficeCommandsBase.RedoRepeat, VM.DocumentViewModel.RedoRepeat, VM.DocumentViewModel.CanRedoRepeat, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(ApplicationCommands.Redo, VM.DocumentViewModel.Redo, VM.DocumentViewModel.CanRedo, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(ApplicationCommands.Cut, VM.DocumentEditorCommands.Cut, VM.DocumentEditorCommands.CanCopy, CommandTypeFlags.ChangeCommand);
                // The paste availability is read from the view model each time enablement is
                // queried, so a clipboard change shows up the next time WPF requeries.
                BindEditingCommand(ApplicationCommands.Paste, VM.DocumentEditorCommands.Paste, () => { return VM.CanPaste; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(ApplicationCommands.Copy, VM.DocumentEditorCommands.Copy, VM.DocumentEditorCommands.CanCopy, CommandTypeFlags.LoadingCommand);


                // Uses the Func<object, bool> overload directly. The lambda ignores the command
                // parameter and reads VM.CanCopyFormatPainter.
                BindEditingCommand(WordCommands.FormatPainter, VM.DocumentEditorCommands.FormatPainterCopy, (param) => { return VM.CanCopyFormatPainter; }, CommandTypeFlags.ChangeCommand, "Format Painter");
                BindEditingCommand(WordCommands.PasteFormat, VM.DocumentEditorCommands.FormatPainterPasteNoCursor, VM.DocumentEditorCommands.FormatPainterCanPaste, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteUseThemeFormatting, VM.DocumentEditorCommands.PasteUseThemeFormatting, () => { return VM.CanPasteUsingThemeFormatting; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteKeepSourceFormatting, VM.DocumentEditorCommands.PasteKeepSourceFormatting, () => { return VM.CanPasteKeepingSourceFormatting; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteMergeFormatting, VM.DocumentEditorCommands.PasteMergeFormatting, () => { return VM.CanPasteUsingMergedFormatting; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PastePicture, VM.DocumentEditorCommands.PastePicture, () => { return VM.CanPastePicture; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteKeepTextOnly, VM.DocumentEditorCommands.PasteKeepTextOnly, () => { return VM.CanPasteTextOnly; }, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.PasteNewList, VM.DocumentEditorCommands.PasteNewList, () => { return VM.CanPasteUsingNewList; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteContinueList, VM.DocumentEditorCommands.PasteContinueList, () => { return VM.CanPasteUsingContinueList; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteMergeList, VM.DocumentEditorCommands.PasteMergeList, () => { return VM.CanPasteUsingMergeList; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteDontMergeList, VM.DocumentEditorCommands.PasteDontMergeList, () => { return VM.CanPasteUsingDontMergeList; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteTableOverwrite, VM.DocumentEditorCommands.PasteTableOverwrite, () => { return VM.CanPasteUsingTableOverwrite; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteTableNested, VM.DocumentEditorCommands.PasteTableNested, () => { return VM.CanPasteUsingTableNested; }, CommandTypeFlags.ChangeCommand);

                // An empty action. Executing it only marks the event handled. The binding exists
                // so that the command gets an enabled state from its flags, and for
                // PasteSpecialOptions also from CanPasteSpecial.
                BindEditingCommand(WordCommands.PasteOptions, () => { }, CommandTypeFlags.LoadingCommand);
                BindEditingCommand(WordCommands.PasteSpecialOptions, () => { }, () => { return VM.CanPasteSpecial; }, CommandTypeFlags.LoadingCommand);
                BindEditingCommand(WordCommands.PasteSpecialDOCXformat, VM.DocumentEditorCommands.PasteSpecialDOCXformat, () => { return VM.CanPasteSpecialDOCX; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteSpecialRTFformat, VM.DocumentEditorCommands.PasteSpecialRTFformat, () => { return VM.CanPasteSpecialRTF; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteSpecialTEXTformat, VM.DocumentEditorCommands.PasteSpecialTEXTformat, () => { return VM.CanPasteSpecialTEXT; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteSpecialPNGformat, VM.DocumentEditorCommands.PasteSpecialPNGformat, () => { return VM.CanPasteSpecialPNG; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteSpecialBMPformat, VM.DocumentEditorCommands.PasteSpecialBMPformat, () => { return VM.CanPasteSpecialBMP; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteSpecialEMFformat, VM.DocumentEditorCommands.PasteSpecialEMFformat, () => { return VM.CanPasteSpecialEMF; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteSpecialEMF2PNGformat, VM.DocumentEditorCommands.PasteSpecialEMF2PNGformat, () => { return VM.CanPasteSpecialEMF; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteSpecialJPGformat, VM.DocumentEditorCommands.PasteSpecialJPGformat, () => { return VM.CanPasteSpecialJPG; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.PasteSpecialGIFformat, VM.DocumentEditorCommands.PasteSpecialGIFformat, () => { return VM.CanPasteSpecialGIF; }, CommandTypeFlags.ChangeCommand);

                // The context-menu and ribbon variants of the font dialog both pass true to
                // OpenFontDialog.
                BindEditingCommand(WordCommands.OpenFontDialogContextMenu, () => { VM.OpenFontDialog(true); }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.OpenFontDialog, () => { VM.OpenFontDialog(true); }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.OpenParagraphDialogContextMenu, VM.OpenParagraphPropertiesDialog, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.OpenParagraphDialog, VM.OpenParagraphPropertiesDialog, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.OpenFormatShapeDialogContextMenu, VM.OpenShapePropertiesDialog, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.OpenFormatShapeDialogContextMenuPicture, VM.OpenShapePropertiesDialog, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(OfficeCommandsBase.ChangePictureFile, VM.DocumentEditorCommands.ChangePictureFile, () => { return VM.DocumentEditorCommands.CanChangePicture; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(OfficeCommandsBase.ChangePictureOnline, VM.DocumentEditorCommands.ChangePictureOnline, () => { return VM.DocumentEditorCommands.CanChangePicture; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.FontIncrease, VM.DocumentEditorCommands.IncreaseFont, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.FontDecrease, VM.DocumentEditorCommands.DecreaseFont, CommandTypeFlags.ChangeCommand);

                // The WPF font-size commands share handlers with the Word FontIncrease and
                // FontDecrease commands.
                BindEditingCommand(EditingCommands.IncreaseFontSize, VM.DocumentEditorCommands.IncreaseFont, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(EditingCommands.DecreaseFontSize, VM.DocumentEditorCommands.DecreaseFont, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertBookmark, VM.DocumentEditorCommands.InsertBookmark, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertHyperlink, VM.DocumentEditorCommands.InsertHyperlink, VM.CanInsertHyperlink, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertSymbol, VM.DocumentEditorCommands.InsertSymbol, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertTextWrappingBreak, VM.DocumentEditorCommands.InsertTextWrappingBreak, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.EditInsertEnDash, VM.DocumentEditorCommands.InsertEnDash, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.EditInsertEmDash, VM.DocumentEditorCommands.InsertEmDash, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.EditInsertNonbreakingHyphen, VM.DocumentEditorCommands.InsertNonbreakingHyphen, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.EditInsertSoftHyphen, VM.DocumentEditorCommands.InsertSoftHyphen, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.InsertTableXxY, VM.DocumentEditorCommands.InsertTableCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ClearFormatting, VM.DocumentEditorCommands.ClearFormattingCommand, CommandTypeFlags.ChangeCommand);
                // Table structure edits go through NoTrackChangesWarning, so each runs only if
                // WarningNoTrackChangesForTables returns true.
                BindEditingCommand(WordCommands.TableInsertColumnLeft, NoTrackChangesWarning, VM.DocumentEditorCommands.TableInsertColumnLeftCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TableInsertColumnRight, NoTrackChangesWarning, VM.DocumentEditorCommands.TableInsertColumnRightCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TableInsertRowsAbove, NoTrackChangesWarning, VM.DocumentEditorCommands.TableInsertRowsAboveCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TableInsertRowsBelow, NoTrackChangesWarning, VM.DocumentEditorCommands.TableInsertRowsBelowCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TableDeleteCells, NoTrackChangesWarning, VM.DocumentEditorCommands.TableDeleteCellsCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TableDeleteCellsShiftUp, NoTrackChangesWarning, VM.DocumentEditorCommands.TableDeleteCellsShiftUpCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TableDeleteColumn, NoTrackChangesWarning, VM.DocumentEditorCommands.TableDeleteColumnCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TableDeleteRows, NoTrackChangesWarning, VM.DocumentEditorCommands.TableDeleteRowsCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TableDeleteEntireTable, NoTrackChangesWarning, VM.DocumentEditorCommands.TableDeleteEntireTableCommand, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TableMergeCells, NoTrackChangesWarning, VM.DocumentEditorCommands.TableMergeCellsCommand, () => { return VM.CanMergeTableCells; }, CommandTypeFlags.ChangeCommand);
                // Splitting a cell opens a dialog on the view but is enabled by the view model's
                // CanSplitTableCell, and it also passes the track-changes warning first.
                BindEditingCommand(WordCommands.TableSplitCell, NoTrackChangesWarning, View.ShowSplitCellDialog, () => { return VM.CanSplitTableCell; }, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.EditHyperlink, VM.DocumentEditorCommands.EditHyperlink, VM.CanEditHyperlink, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RemoveHyperlink, VM.DocumentEditorCommands.RemoveHyperlink, VM.CanEditHyperlink, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ReviewTrackChanges, VM.DocumentEditorCommands.DoTrackChanges, CommandTypeFlags.ChangeCommand, "Track Changes");
                BindEditingCommand(WordCommands.ReviewRevisionInBalloons, VM.DocumentEditorCommands.ShowRevisionInBalloons, CommandTypeFlags.ReadCommand);
                BindEditingCommand(WordCommands.ReviewAcceptChange, VM.DocumentEditorCommands.DoAcceptChange, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ReviewRejectChange, VM.DocumentEditorCommands.DoRejectChange, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ReviewAcceptAllChanges, VM.DocumentEditorCommands.DoAcceptAllChanges, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ReviewRejectAllChanges, VM.DocumentEditorCommands.DoRejectAllChanges, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ReviewNextChange, VM.DocumentEditorCommands.GoToNextChange, CommandTypeFlags.ReadCommand);
                BindEditingCommand(WordCommands.ReviewPreviousChange, VM.DocumentEditorCommands.GoToPrevChange, CommandTypeFlags.ReadCommand);
                BindEditingCommand(WordCommands.SetLanguage, VM.DocumentEditorCommands.SetLanguage, CommandTypeFlags.ChangeCommand);

                // The auto-correct, hyperlink, capitalization, numbering, bullet and continue-list
                // undo commands below all share UndoAutoCorrect, and their redo counterparts share
                // RedoAutoCorrect.
                BindEditingCommand(WordCommands.ChangeBackAutoCorrect, VM.DocumentEditorCommands.UndoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ChangeBackHyperlink, VM.DocumentEditorCommands.UndoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RedoAutoCorrect, VM.DocumentEditorCommands.RedoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RedoHyperlink, VM.DocumentEditorCommands.RedoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.StopAutoCorrect, VM.DocumentEditorCommands.StopAutoCorrect, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.UndoAutoCapitalization, VM.DocumentEditorCommands.UndoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RedoAutoCapitalization, VM.DocumentEditorCommands.RedoAutoCorrect, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.UndoAutomaticNumbering, VM.DocumentEditorCommands.UndoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RedoAutomaticNumbering, VM.DocumentEditorCommands.RedoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.UndoAutomaticBullets, VM.DocumentEditorCommands.UndoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RedoAutomaticBullets, VM.DocumentEditorCommands.RedoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.UndoAutomaticContinueList, VM.DocumentEditorCommands.UndoAutoCorrect, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RedoAutomaticContinueList, VM.DocumentEditorCommands.RedoAutoCorrect, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.ChangeCaseCapitalizeWords, VM.DocumentEditorCommands.ChangeCaseCapitalizeWords, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ChangeCaseLowerCase, VM.DocumentEditorCommands.ChangeCaseLowerCase, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ChangeCaseUpperCase, VM.DocumentEditorCommands.ChangeCaseUpperCase, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ChangeCaseToggleCase, VM.DocumentEditorCommands.ChangeCaseToggleCase, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ChangeCaseSentenceCase, VM.DocumentEditorCommands.ChangeCaseSentenceCase, CommandTypeFlags.ChangeCommand);

                // These calls read ViewModel directly instead of the captured VM. At setup time
                // both refer to the same object, so the delegates target the same editor commands.
                BindEditingCommand(WordCommands.ApplyDocumentList, ViewModel.DocumentEditorCommands.ApplyDocumentList, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ApplyLibraryList, ViewModel.DocumentEditorCommands.ApplyLibraryList, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.DefineNewBullet, ViewModel.DocumentEditorCommands.DefineNewBullet, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.DefineNewNumberFormat, ViewModel.DocumentEditorCommands.DefineNewNumberFormat, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.SetNumberingValue, ViewModel.DocumentEditorCommands.SetNumberingValue, ViewModel.DocumentEditorCommands.CanExecuteSetNumberingValue, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.DefineNewMultilevelList, ViewModel.DocumentEditorCommands.DefineNewMultilevelList, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RemoveLibraryList, ViewModel.DocumentEditorCommands.RemoveLibraryList, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.ParagraphDirectionRTL, ViewModel.DocumentEditorCommands.ApplyParagraphRTL, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ParagraphDirectionLTR, ViewModel.DocumentEditorCommands.ApplyParagraphRTL, CommandTypeFlags.ChangeCommand);

                // Horizontal and the complex-script or Latin rotations are enabled in main text or
                // a table selection, while the 270 and 90 rotations are enabled only when a table
                // is selected.
                BindEditingCommand(WordCommands.TextDirectionHorizontal, () => VM.DocumentEditorCommands.SetTextDirection(TextDirectionProperty.lrTb), View.IsInPageMainTextOrTableSelected, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TextDirection270, () => VM.DocumentEditorCommands.SetTextDirection(TextDirectionProperty.btLr), View.IsTableSelected, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TextDirection90, () => VM.DocumentEditorCommands.SetTextDirection(TextDirectionProperty.tbRl), View.IsTableSelected, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TextDirectionComplexScript270, () => VM.DocumentEditorCommands.SetTextDirection(TextDirectionProperty.lrTbV), View.IsInPageMainTextOrTableSelected, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TextDirectionLatin90, () => VM.DocumentEditorCommands.SetTextDirection(TextDirectionProperty.tbRlV), View.IsInPageMainTextOrTableSelected, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.TextDirectionOptions, () => VM.DocumentEditorCommands.ShowTextDirectionOptionsDialog(), View.IsInPageMainTextOrTableSelected, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.EditStyleDialog, ViewModel.DocumentEditorCommands.OpenEditStyleDialog, ViewModel.DocumentEditorCommands.CanOpenEditStyleDialog, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.NewStyleDialog, ViewModel.DocumentEditorCommands.OpenNewStyleDialog, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.UpdateStyleToMatch, ViewModel.DocumentEditorCommands.UpdateStyleToMatch, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RenameStyle, ViewModel.DocumentEditorCommands.OpenRenameStyleDialog, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RemoveStyle, ViewModel.DocumentEditorCommands.RemoveStyle, ViewModel.DocumentEditorCommands.CanRemoveStyle, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.AddStyleToGallery, ViewModel.DocumentEditorCommands.AddStyleToGallery, ViewModel.DocumentEditorCommands.CanAddStyleToGallery, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.AddParagraphSpaceBefore, ViewModel.DocumentEditorCommands.AddParagraphSpaceBefore, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.AddParagraphSpaceAfter, ViewModel.DocumentEditorCommands.AddParagraphSpaceAfter, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RemoveParagraphSpaceBefore, ViewModel.DocumentEditorCommands.RemoveParagraphSpaceBefore, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.RemoveParagraphSpaceAfter, ViewModel.DocumentEditorCommands.RemoveParagraphSpaceAfter, CommandTypeFlags.ChangeCommand);

                // Labels and return address use the Execute method of static commands on
                // WordDocumentEditorCommands as an Action<object>. The routed command's parameter
                // becomes the inner command's parameter.
                BindEditingCommand(WordCommands.Labels, WordDocumentEditorCommands.OpenLabelsDialogCommand.Execute, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.SetReturnAddress, WordDocumentEditorCommands.OpenSetReturnAddressDialogCommand.Execute, CommandTypeFlags.ChangeCommand);
                // Switching between page and web view is enabled only while the document view
                // model's CanSwitchPageWebView agrees.
                BindEditingCommand(WordCommands.PageView, VM.DocumentViewModel.SwitchPageWebView, VM.DocumentViewModel.CanSwitchPageWebView, CommandTypeFlags.ChangeCommand);

                BindEditingCommand(WordCommands.InsertInk, View.ToggleInsertInk, VM.CanInsertInk, CommandTypeFlags.ChangeCommand);
                BindEditingCommand(WordCommands.ShowSpecialSymbols, VM.ShowSpecialSymbols, CommandTypeFlags.LoadingCommand);
            }
        }

        /// <summary>
        /// The shared path for bindings without their own predicate. It attaches the cached flag
        /// handler to both CanExecute phases and registers the binding with the view and with both
        /// tracking collections.
        /// </summary>
        private void AddCommandBinding(CommandBinding cmdBinding, CommandTypeFlags flags)
        {
            // CanExecute(flags) returns the same cached delegate for equal flags, so every binding
            // with that flag shares one handler instance.
            cmdBinding.PreviewCanExecute += CanExecute(flags);
            cmdBinding.CanExecute += CanExecute(flags);
            // Executed fires only when the preview handler left the event unhandled. The handler
            // it receives only logs.
            cmdBinding.Executed += Commands_Executed;
            View.CommandBindings.Add(cmdBinding);
            _commandBindings.Add(cmdBinding);
            _supportedCommands.Add(cmdBinding.Command);
        }

        /// <summary>
        /// True when any binding on this instance is for that command. IsActiveViewForCommand calls
        /// this on the sub-text view model's CommandsPolicy.
        /// </summary>
        private bool CanHandleCommand(ICommand command)
        {
            return _supportedCommands.Contains(command);
        }

        /// <summary>
        /// Decides whether this instance should respond to a command. It answers false without a
        /// document view model. It also answers false when this is the main text view model and an
        /// existing sub-text view model handles the same command. Otherwise it answers true for the
        /// active view model or for the main text view model.
        /// </summary>
        private bool IsActiveViewForCommand(ICommand command)
        {
            // Covers both an unbound instance (ViewModel null after ClearBindings) and a view
            // model with no document.
            if ((ViewModel?.DocumentViewModel) == null)
            {
                return false;
            }
            // Example: with a sub-text view model open that binds Copy, the main text's Copy
            // binding returns false here, so the sub-text binding is the one that runs. For a
            // command the sub-text view model does not bind, the main text still answers true
            // below.
            if (ViewModel.DocumentViewModel.MainTextViewModel == ViewModel &&
                ViewModel.DocumentViewModel.SubTextViewModel != null &&
                ViewModel.DocumentViewModel.SubTextViewModel.CommandsPolicy.CanHandleCommand(command))
            {
                return false;
            }
            // A main text view model that is not active still handles commands, which is how
            // commands not covered by an open sub-text view reach the main text.
            return ViewModel.DocumentViewModel.ActiveViewModel == ViewModel ||
                ViewModel.DocumentViewModel.MainTextViewModel == ViewModel;
        }

        /// <summary>
        /// Runs inside the try block right before every bound action. An exception thrown here
        /// skips the action and is reported like an action failure.
        /// </summary>
        protected virtual void BeforeCallAction()
        {
        }

        /// <summary>
        /// Runs only after the action returned without throwing. The base version resets the
        /// table-of-contents preview when one is present, and every link in the chain may be null.
        /// </summary>
        protected virtual void AfterCallAction()
        {
            ViewModel?.DocumentViewModel?.TOCPreviewModel?.ResetTOCPreview();
        }

        /// <summary>
        /// Runs an action between the two hooks and turns any failure into an error dialog on the
        /// main window. Nothing propagates to WPF's command routing, and when there is no main
        /// window a failure is dropped silently.
        /// </summary>
        private void CallActionAndHandleError(Action action)
        {
            Exception exception = null;
            // The main window is read before the action runs and supplies both the resources for
            // the error message and the owner of the dialog.
            Window window = MSApplication.Current.MainWindow;
            try
            {
                BeforeCallAction();
                action();
                AfterCallAction();
            }
            catch (WBEException ex)
            {
                string errName = null;
                // The engine exception carries a document error code. Only outOfMemory gets a
                // named message, and every other code falls through with errName still null.
                WBEDocumentError code = ex.error();
                if (code == WBEDocumentError.outOfMemory)
                {
                    errName = "OutOfMemoryError";
                }
                // Example: an outOfMemory error with a main window becomes
                // ErrorWithMessageException built from the window's resources and the
                // "OutOfMemoryError" key. Any other code, or a missing window, becomes a plain
                // Exception with no message of its own.
                if (window != null && errName != null)
                {
                    exception = new ErrorWithMessageException(window.Resources, errName);
                }
                else
                {
                    exception = new Exception();
                }
            }
            catch (Exception ex)
            {
                // Any other exception, including ones thrown from the hooks, is kept as is and
                // shown the same way.
                exception = ex;
            }

            if (window != null && exception != null)
            {
                // Reports the kept exception, passing "OperationFailed" as the third argument, and
                // returns. The bound command is still marked handled by the caller.
                MSWindow.ShowErrorForException(window, exception, "OperationFailed", null);
            }
        }

        /// <summary>
        /// For targets that take the command parameter. Enablement comes only from the flag
        /// handler. The action runs in the preview phase so this binding acts before any bubbling
        /// handler.
        /// </summary>
        protected void BindEditingCommand(RoutedCommand cmd, Action<object> action, CommandTypeFlags type, string premiumFeatureId = null)
        {
            CommandBinding cmdBinding = GetCommandBinding(cmd, premiumFeatureId);
            cmdBinding.PreviewExecuted += (s, e) =>
            {
                // Skips when another binding already handled the command, or when this view is not
                // the one that should respond. In both cases e.Handled stays untouched, so routing
                // continues to other bindings.
                if (!e.Handled && IsActiveViewForCommand(e.Command))
                {
                    CallActionAndHandleError(() => action(e.Parameter));
                    // Set after the action even if it failed, because the failure was already
                    // reported by CallActionAndHandleError.
                    e.Handled = true;
                }
            };
            AddCommandBinding(cmdBinding, type);
        }

        /// <summary>
        /// The same flow as the Action&lt;object&gt; overload for parameterless targets. The
        /// command parameter is ignored.
        /// </summary>
        protected void BindEditingCommand(RoutedCommand cmd, Action action, CommandTypeFlags type, string premiumFeatureId = null)
        {
            CommandBinding cmdBinding = GetCommandBinding(cmd, premiumFeatureId);
            cmdBinding.PreviewExecuted += (s, e) =>
            {
                if (!e.Handled && IsActiveViewForCommand(e.Command))
                {
                    CallActionAndHandleError(action);
                    e.Handled = true;
                }
            };
            AddCommandBinding(cmdBinding, type);
        }

        /// <summary>
        /// Passes actionParam itself as the object argument and drops the command parameter. With
        /// NoTrackChangesWarning as the action, this runs actionParam only when the warning check
        /// allows it.
        /// </summary>
        protected void BindEditingCommand(RoutedCommand cmd, Action<object> action, Action actionParam, CommandTypeFlags type, string premiumFeatureId = null)
        {
            BindEditingCommand(cmd, p => { action((object)actionParam); }, type, premiumFeatureId);
        }

        /// <summary>
        /// Like the wrapped-action overload above, but adds a parameterless predicate that is ANDed
        /// with the flag check.
        /// </summary>
        protected void BindEditingCommand(RoutedCommand cmd, Action<object> action, Action actionParam, Func<bool> canExecute, CommandTypeFlags type, string premiumFeatureId = null)
        {
            BindEditingCommand(cmd, p => { action((object)actionParam); }, p => { return canExecute(); }, type, premiumFeatureId);
        }

        /// <summary>
        /// Adapts a parameterless action and predicate to the Action&lt;object&gt; and
        /// Func&lt;object, bool&gt; overload. Neither of them sees the command parameter.
        /// </summary>
        protected void BindEditingCommand(RoutedCommand cmd, Action action, Func<bool> canExecute, CommandTypeFlags type, string premiumFeatureId = null)
        {
            BindEditingCommand(cmd, p => { action(); }, p => { return canExecute(); }, type, premiumFeatureId);
        }

        /// <summary>
        /// For Task-returning targets. The returned Task is discarded, so the binding marks the
        /// command handled without waiting for the work to finish.
        /// </summary>
        protected void BindEditingCommand(RoutedCommand cmd, Func<object, System.Threading.Tasks.Task> action, CommandTypeFlags commandFlags, string premiumFeatureId = null)
        {
            BindEditingCommand(cmd, p => { action(p); }, commandFlags, premiumFeatureId);
        }

        /// <summary>
        /// The overload with a predicate. It builds the same PreviewExecuted handler as the other
        /// overloads but attaches its own CanExecute handlers that combine the flag check with the
        /// predicate, instead of using AddCommandBinding, which would attach only the flag handler.
        /// </summary>
        protected void BindEditingCommand(RoutedCommand cmd, Action<object> action, Func<object, bool> canExecute, CommandTypeFlags type, string premiumFeatureId = null)
        {
            CommandBinding cmdBinding = GetCommandBinding(cmd, premiumFeatureId);
            cmdBinding.PreviewExecuted += (s, e) =>
            {
                if (!e.Handled && IsActiveViewForCommand(e.Command))
                {
                    CallActionAndHandleError(() => action(e.Parameter));
                    e.Handled = true;
                }
            };
            // Both CanExecute phases use the combined check, so the result does not depend on
            // which phase WPF raises.
            cmdBinding.PreviewCanExecute += (s, e) =>
            {
                CanExecute(s, e, canExecute, type);
            };
            cmdBinding.CanExecute += (s, e) =>
            {
                CanExecute(s, e, canExecute, type);
            };
            // The remaining steps match AddCommandBinding: log-only Executed, registration with
            // the view and tracking for later removal and for CanHandleCommand.
            cmdBinding.Executed += Commands_Executed;
            View.CommandBindings.Add(cmdBinding);
            _commandBindings.Add(cmdBinding);
            _supportedCommands.Add(cmdBinding.Command);
        }

        /// <summary>
        /// Reached only when the preview phase left the command unhandled. It writes a debug log
        /// entry and does nothing else.
        /// </summary>
        private void Commands_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Log.WriteDebug("WordPagesView", "Warning! Executed is called.");
        }

        /// <summary>
        /// Chooses the binding type. Null and empty ids both give a plain CommandBinding. Any other
        /// id gives a PremiumFeatureCommandBinding tied to that id.
        /// </summary>
        private CommandBinding GetCommandBinding(ICommand command, string premiumFeatureId = null)
        {
            if (!string.IsNullOrEmpty(premiumFeatureId))
            {
                return new PremiumFeatureCommandBinding(command, premiumFeatureId);
            }
            return new CommandBinding(command);
        }

        /// <summary>
        /// Delegates the decision to the document view model, and returns false when either the
        /// view model or its document is missing, so an unbound instance never enables anything.
        /// </summary>
        protected bool CanExecuteCommandWithFlags(CommandTypeFlags flags)
        {
            return ViewModel != null && ViewModel.DocumentViewModel != null && ViewModel.DocumentViewModel.CanExecuteCommandWithFlags(flags);
        }

        /// <summary>
        /// Creates the handler for a given flags value on first use and stores it in
        /// _canExecuteHandlers for later bindings. The handler reads ViewModel when it runs, not
        /// when it is created, so cached handlers stay valid across rebinding.
        /// </summary>
        private CanExecuteRoutedEventHandler CanExecute(CommandTypeFlags flags)
        {
            if (_canExecuteHandlers[(int)flags] == null)
            {
                _canExecuteHandlers[(int)flags] = ((sender, e) =>
                {
                    // When this view is not the one that should respond, the event args are left
                    // alone, so another binding further along the route can answer.
                    if (IsActiveViewForCommand(e.Command))
                    {
                        e.CanExecute = CanExecuteCommandWithFlags(flags);
                        e.Handled = true;
                        // The answer from the flag check is final for this route: the event is
                        // handled and is not passed on to elements further up.
                        e.ContinueRouting = false;
                    }
                });
            }
            return _canExecuteHandlers[(int)flags];
        }

        /// <summary>
        /// Combines the flag check with a command-specific predicate, and only for the responding
        /// view.
        /// </summary>
        private void CanExecute(object sender, CanExecuteRoutedEventArgs e, Func<object, bool> canExecute, CommandTypeFlags flags)
        {
            if (IsActiveViewForCommand(e.Command))
            {
                // Runs the cached flag handler, which sets e.CanExecute, Handled and
                // ContinueRouting exactly as for bindings without a predicate.
                CanExecute(flags)(sender, e);
                // && short-circuits, so the predicate is called only when the flags allow the
                // command. Example: flags allow it and CanMergeTableCells is false, so the result
                // is false. If the flags forbid it, the result is false and the predicate is not
                // evaluated.
                e.CanExecute = e.CanExecute && canExecute(e.Parameter);
            }
        }

        /// <summary>
        /// Takes out of the view only the bindings this instance added, then empties both
        /// collections. The handler cache is kept, since it holds no view or view model.
        /// </summary>
        protected void RemoveEditingCommandBindings()
        {
            // With an empty list the loop never touches View, so calling this again or calling it
            // before BindCommands does no harm.
            foreach (var b in _commandBindings)
            {
                View.CommandBindings.Remove(b);
            }
            _commandBindings.Clear();
            _supportedCommands.Clear();
        }

        /// <summary>
        /// Returns false unconditionally, so it can serve as a predicate that keeps a command
        /// disabled.
        /// </summary>
        protected bool DisableCommand()
        {
            return false;
        }

        /// <summary>
        /// A no-op that can serve as an action for a command that should do nothing when executed.
        /// </summary>
        protected void DisabledCommand()
        {
        }

        /// <summary>
        /// Used as the outer action of the wrapped-action overloads. It receives the real action
        /// boxed as an object and runs it only if it is an Action and the document view model's
        /// table track-changes warning returns true.
        /// </summary>
        protected void NoTrackChangesWarning(object action)
        {
            Action act = action as Action;

            // When the argument is not an Action, the && stops before the warning check and
            // nothing runs. Otherwise ViewModel and its DocumentViewModel must be non-null here.
            if (act != null && ViewModel.DocumentViewModel.WarningNoTrackChangesForTables())
            {
                act();
            }
        }

    }
}
