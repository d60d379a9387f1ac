/*
 * Runs a modeless find-and-replace window for the active document view. It creates a find
 * controller from the active model, copies the view model's pattern and flags into it, and starts
 * find-next, find-previous, replace or replace-all. Each command returns a task backed by a
 * TaskCompletionSource that is registered with the document view model. The public lower-case
 * callbacks (found, notFound, cancelled and the end-of-selection handlers) queue their work on the
 * UI dispatcher, where that task is completed or cancelled. The start and end text positions, the
 * last command, the found flag and the replacement count link each command to those callbacks.
 * Closing the window or replacing the main text view model frees the controller; the next command
 * or a new main text creates it again.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using quarefen.wordbe;
using MiraLor;

using OfficeSuite.Localization;

using Prism.Mvvm;

using WordApp.utils;

namespace WordApp.Dialogs
{
    /// <summary>
    /// One instance serves a single document view model and implements the dialog, replace-control
    /// and find-control adapter interfaces. The public lower-case methods such as found, notFound,
    /// willReplace and startPosReached are result callbacks, and most of them hand their work to
    /// the UI dispatcher.
    /// </summary>
    public class FindReplaceDialogApp : IWordDocFindReplaceDialogAdapter, IReplaceControlAdapter, IFindControlAdapter
    {
        private readonly WordDocumentViewModel _documentViewModel;
        /// <summary>
        /// Created once around this object in the constructor and passed to every controller that
        /// CreateFinder makes.
        /// </summary>
        private readonly FindListenerDelegate _wordDocFindListenerDelegate;

        /// <summary>
        /// Null until CreateFinder runs and again after FreeFinder; InitFindController recreates it
        /// on demand before each command.
        /// </summary>
        private quarefen.wordbe.WBEWordDocFindController _wordDocFindController;
        /// <summary>
        /// Created in the constructor and kept when the window closes, so search history and flags
        /// carry over to the next time it opens.
        /// </summary>
        private ReplaceControlViewModel _findReplaceVM;

        /// <summary>
        /// Null while no window is shown; the callbacks check it so that no message or navigation
        /// happens after the window has closed.
        /// </summary>
        private Window _dlgFindReplace;

        /// <summary>
        /// Read on every use, so it always follows the document's current active view model.
        /// </summary>
        private WordBasePresenterViewModel ActiveModel => _documentViewModel.ActiveViewModel;
        /// <summary>
        /// Set by found; a match inside a comment makes CanReplace false.
        /// </summary>
        private FinderResultDocumentId LastFoundDocId { get; set; }
        public bool IsRunningFinder { get; set; }
        public bool FinderNeedsToSetStartPos { get; set; }
        /// <summary>
        /// Cleared at the start of each command and set once navigation to a match completes;
        /// notFound reads it to decide whether a not-found message is still needed.
        /// </summary>
        private bool _stateFound;
        private int _lastPosition;
        /// <summary>
        /// Search range start, taken from the selection start or the cursor, or set to 0 when the
        /// window opens with no selection.
        /// </summary>
        private int _initialTextPos;
        /// <summary>
        /// Search range end, taken from the selection end; -1 means the range has no end and the
        /// search runs through the whole text.
        /// </summary>
        private int _selectionEndTextPos;

        /// <summary>
        /// Tab index applied by the next RunDialog and then reset to 0.
        /// </summary>
        private int _activeStartupTab;
        private RunningCommand _currentCommand;
        /// <summary>
        /// Incremented by willReplace; reset when the finder starts or is repositioned, and when a
        /// replace-all begins, so the reported count covers one run.
        /// </summary>
        private int _numReplaces = 0;

        /// <summary>
        /// Task of the command in progress, or null when none is pending or after it has ended.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;

        public bool HasFindReplace => _dlgFindReplace != null;

        internal ReplaceControlViewModel FindReplaceVM
        {
            get => _findReplaceVM;
            set => _findReplaceVM = value;
        }

        public FindReplaceDialogApp(WordDocumentViewModel documentViewModel)
        {
            _documentViewModel = documentViewModel;
            _wordDocFindListenerDelegate = new FindListenerDelegate(this);
            IsRunningFinder = false;
            FinderNeedsToSetStartPos = false;
            _findReplaceVM = new ReplaceControlViewModel(this);
            documentViewModel.PropertyChanged += WordDocumentViewModel_PropertyChanged;
        }


        /// <summary>
        /// Replacing is refused while the last match was in a comment; otherwise it follows the
        /// document's edit permission.
        /// </summary>
        public bool CanReplace
        {
            get
            {
                if (LastFoundDocId == FinderResultDocumentId.comment)
                {
                    return false;
                }

                return  _documentViewModel.EditFunctionsEnabled;
            }
        }
        /// <summary>
        /// Finding is allowed whenever the document can run a loading-type command.
        /// </summary>
        public bool CanFind => _documentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.LoadingCommand);

        public event CanReplaceChanged CanReplaceChanged;
        public event CanFindChanged CanFindChanged;

        public bool IsFocused => _dlgFindReplace?.IsKeyboardFocusWithin == true;

        /// <summary>
        /// True from the moment a match in another sub-document is forced into view until the
        /// idle-priority step that selects it has run.
        /// </summary>
        public bool IsHittingSubDocument { get; private set; }

        /// <summary>
        /// Reuses an open window or builds a new one, binds it to the view model, applies the
        /// startup tab and shows it modelessly. CreateFinder does nothing when a controller already
        /// exists.
        /// </summary>
        public void RunDialog()
        {
            if (_dlgFindReplace == null)
            {
                _dlgFindReplace = new FindReplaceDialog();
                _dlgFindReplace.Closed += FindReplaceDialog_Closed;
                IsRunningFinder = false;
            }
            _dlgFindReplace.DataContext = _findReplaceVM;
            _findReplaceVM.FlagSearchInSelectionChanged += SearchInSelectionChanged;

            (_dlgFindReplace as FindReplaceDialog).SetActiveTab(_activeStartupTab);

            _dlgFindReplace.Show();
            // Later openings go back to the first tab unless SetActiveStartupTab is called again.
            _activeStartupTab = 0;

            CreateFinder();
        }
        public void SetActiveStartupTab(int tab)
        {
            _activeStartupTab = tab;
        }

        /// <summary>
        /// Reads the current selection. For example, a selection from 10 to 25 enables search in
        /// selection over that range. A bare cursor at 40 (start equals end) disables it, and when
        /// the window is just opening it also resets the start to 0, so the first search covers the
        /// text from its beginning.
        /// </summary>
        public void UpdateStartPosition(bool startupDialog = false, bool flagSearchInSelection = false, bool finderNeedsToSetStartPos = true)
        {
            _initialTextPos = ActiveModel.Model.getEditorView().getSelection().getStartPosition();
            _selectionEndTextPos = ActiveModel.Model.getEditorView().getSelection().getEndPosition();

            // The handler is detached while the flags are assigned and reattached at the end, so
            // changes made here don't reach SearchInSelectionChanged.
            _findReplaceVM.FlagSearchInSelectionChanged -= SearchInSelectionChanged;

            if (_selectionEndTextPos >= 0 && _selectionEndTextPos > _initialTextPos)
            {
                _findReplaceVM.FlagSearchInSelection = flagSearchInSelection;
                _findReplaceVM.IsSearchInSelectionEnabled = true;
                if (startupDialog)
                {
                    _findReplaceVM.IsSearchOptionsCollapsed = true;
                }
            }
            else
            {
                _findReplaceVM.FlagSearchInSelection = false;
                _findReplaceVM.IsSearchInSelectionEnabled = false;
                if (startupDialog)
                {
                    _lastPosition = _initialTextPos = 0;
                }
            }

            // Tells the next InitFindController to push the new range into a controller that is
            // already running.
            FinderNeedsToSetStartPos = finderNeedsToSetStartPos;
            _findReplaceVM.FlagSearchInSelectionChanged += SearchInSelectionChanged;
        }

        /// <summary>
        /// Returns focus to the main window, frees the controller and unhooks both handlers.
        /// Clearing the reference makes RunDialog build a new window next time.
        /// </summary>
        private void FindReplaceDialog_Closed(object sender, EventArgs e)
        {
            MSApplication.Current.MainWindow.Activate();
            FreeFinder();
            _findReplaceVM.FlagSearchInSelectionChanged -= SearchInSelectionChanged;
            _dlgFindReplace.Closed -= FindReplaceDialog_Closed;
            _dlgFindReplace = null;
        }

        /// <summary>
        /// Runs only when no controller exists and an active model is present. The second argument
        /// passed to the factory is whether a main text web view model exists. The start state is
        /// reset and then re-derived by UpdateStartPosition in its opening mode.
        /// </summary>
        private void CreateFinder()
        {
            if (_wordDocFindController == null && ActiveModel != null)
            {
                _stateFound = false;
                _initialTextPos = 0;

                _wordDocFindController = ActiveModel.Model.createWBEWordDocFindController(_wordDocFindListenerDelegate, _documentViewModel.MainTextWebViewModel != null);
                _wordDocFindController.restartIfNotFound(true);

                _lastPosition = _initialTextPos = 0;

                UpdateStartPosition(true, false, true);
            }
        }
        /// <summary>
        /// When a search is running, the pending task is cancelled and awaited before the finder
        /// stops. Because this method is async void, callers such as FindReplaceDialog_Closed
        /// continue as soon as the first await yields, and the controller is disposed and cleared
        /// only afterwards.
        /// </summary>
        private async void FreeFinder()
        {
            if (IsRunningFinder)
            {
                await CancelFindController();
                _wordDocFindController.stopFinder();
                IsRunningFinder = false;
            }
            _wordDocFindController?.Dispose();
            _wordDocFindController = null;
        }

        /// <summary>
        /// A ContinueWith with no options runs however the pending task ends (result, cancellation
        /// or fault), so the returned task completes after the controller's cancel has led to the
        /// task's end. With no pending task it returns an already completed task.
        /// </summary>
        private Task CancelFindController()
        {
            if (_taskCompletionSource != null)
            {
                var cancelTask = _taskCompletionSource.Task.ContinueWith(_ => { });

                _wordDocFindController.cancel();

                return cancelTask;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Moves the text to the top of the history without duplicating it; for example, history
        /// [b, a] and search "a" gives [a, b]. Empty text is ignored.
        /// </summary>
        private void AddFindNextItem(string newtext)
        {
            if (!string.IsNullOrEmpty(newtext))
            {
                _findReplaceVM.FindTextItems.Remove(newtext);
                _findReplaceVM.FindTextItems.Insert(0, newtext);
                _findReplaceVM.FindText = newtext;
            }
        }
        private void AddReplaceItem(string newtext)
        {
            if (!string.IsNullOrEmpty(newtext))
            {
                _findReplaceVM.ReplaceTextItems.Remove(newtext);
                _findReplaceVM.ReplaceTextItems.Insert(0, newtext);
                _findReplaceVM.ReplaceText = newtext;
            }
        }

        /// <summary>
        /// Pattern, whole-word and case flags are pushed on every command, so edits in the window
        /// apply to the next search. The finder is started only once; after that it is repositioned
        /// only when FinderNeedsToSetStartPos is set. In both cases the range ends at
        /// _selectionEndTextPos when searching in a selection, and is open-ended (-1) otherwise.
        /// </summary>
        private void InitFindController(int direction)
        {
            if (_wordDocFindController == null)
            {
                CreateFinder();
            }

            _wordDocFindController.setSearchPattern(_findReplaceVM.FindText);
            _wordDocFindController.setMatchWholeWords(_findReplaceVM.FlagMatchWholeWords);
            _wordDocFindController.setCaseSesitivity(_findReplaceVM.FlagCaseSensitive);

            if (!IsRunningFinder)
            {
                _numReplaces = 0;
                if (_findReplaceVM.FlagSearchInSelection && _selectionEndTextPos >= 0)
                {
                    _wordDocFindController.startFinder(
                        ActiveModel.DocumentTextId,
                        ActiveModel.SubDocumentTextIndex,
                        _initialTextPos, _selectionEndTextPos);
                }
                else
                {
                    _wordDocFindController.startFinder(
                        ActiveModel.DocumentTextId,
                        ActiveModel.SubDocumentTextIndex,
                        _initialTextPos, -1);
                }
            }

            // On the very first start both this block and the start above can run, since
            // FinderNeedsToSetStartPos is true after CreateFinder.
            if (FinderNeedsToSetStartPos)
            {
                _numReplaces = 0;
                if (_findReplaceVM.FlagSearchInSelection && _selectionEndTextPos >= 0)
                {
                    _wordDocFindController.setSearchRangePositions(
                        ActiveModel.DocumentTextId,
                        ActiveModel.SubDocumentTextIndex,
                        _initialTextPos, _selectionEndTextPos);
                }
                else
                {
                    _wordDocFindController.setStartPos(
                        ActiveModel.DocumentTextId,
                        ActiveModel.SubDocumentTextIndex,
                        _initialTextPos);
                }
            }
            FinderNeedsToSetStartPos = false;

            IsRunningFinder = true;
        }

        /// <summary>
        /// Expects a controller to exist; the cancelled callback then completes the pending task.
        /// </summary>
        public void CancelFind()
        {
            _wordDocFindController.cancel();
        }

        /// <summary>
        /// A non-null source is registered with the document's async task list under the given
        /// flags; null only clears the field, which is how the ending paths unregister.
        /// </summary>
        private void SetTask(TaskCompletionSource<bool> taskSource, CommandTypeFlags taskType, string name)
        {
            if (taskSource != null)
            {
                ActiveModel.DocumentViewModel.AddAsyncTask(new DotNetAsyncTaskWrapper(taskSource, name, false),
                    taskType);
            }
            _taskCompletionSource = taskSource;
        }

        /// <summary>
        /// Returns null when the pattern is empty, so callers must handle a null task. Otherwise
        /// the task ends true on found, false on notFound, and cancelled on cancelled.
        /// </summary>
        public Task FindNext()
        {
            if (string.IsNullOrEmpty(_findReplaceVM.FindText))
                return null;

            InitFindController(1);
            AddFindNextItem(_findReplaceVM.FindText);
            _stateFound = false;
            _currentCommand = RunningCommand.FindNext;

            SetTask(new TaskCompletionSource<bool>(), CommandTypeFlags.ReadCommand,
                LocalizersRegistry.Localize("SearchingStatusText"));

            _wordDocFindController.findNext();
            return _taskCompletionSource.Task;
        }
        /// <summary>
        /// Same flow as FindNext, but searching backwards; its notFound message depends on whether
        /// a match was already reached.
        /// </summary>
        public Task FindPrev()
        {
            if (string.IsNullOrEmpty(_findReplaceVM.FindText))
                return null;

            InitFindController(-1);
            AddFindNextItem(_findReplaceVM.FindText);
            _stateFound = false;
            _currentCommand = RunningCommand.FindPrev;

            SetTask(new TaskCompletionSource<bool>(), CommandTypeFlags.ReadCommand,
                LocalizersRegistry.Localize("SearchingStatusText"));

            _wordDocFindController.findPrev();
            return _taskCompletionSource.Task;
        }

        /// <summary>
        /// A null replacement becomes an empty string, so matches are deleted. The task is
        /// registered as a change command.
        /// </summary>
        public Task ReplaceNext(bool replaceAll)
        {
            if (string.IsNullOrEmpty(_findReplaceVM.FindText))
                return null;

            if (_findReplaceVM.ReplaceText == null)
                _findReplaceVM.ReplaceText = "";

            InitFindController(0);

            _stateFound = false;
            AddFindNextItem(_findReplaceVM.FindText);
            AddReplaceItem(_findReplaceVM.ReplaceText);

            SetTask(new TaskCompletionSource<bool>(), CommandTypeFlags.ChangeCommand,
                LocalizersRegistry.Localize("ReplacingStatusText"));
            if (replaceAll)
            {
                _currentCommand = RunningCommand.ReplaceAll;
                _numReplaces = 0;

                // always replace all on UI thread
                MSApplication.Current.Dispatcher.BeginInvoke((Action) (() =>
                {
                    _wordDocFindController.replaceAll(_findReplaceVM.ReplaceText, WordWindow.CurrentInputLanguageCode);
                }));
            }
            else
            {
                _currentCommand = RunningCommand.ReplaceNext;
                // A single replace runs immediately on the calling thread.
                _wordDocFindController.replace(_findReplaceVM.ReplaceText, WordWindow.CurrentInputLanguageCode);
            }
            return _taskCompletionSource.Task;
        }

        /// <summary>
        /// Messages are skipped once the window has closed.
        /// </summary>
        private void ShowMsgToUser(string message)
        {
            if (_dlgFindReplace == null)
                return;
            MSMessageBox.Show(message, 
                _dlgFindReplace.Title,
                MSMessageBoxButton.OK,
                MSMessageBoxImage.Information);
        }

        /// <summary>
        /// Completes the pending task and unregisters it; with no task pending nothing happens.
        /// </summary>
        private void EndTask(bool result)
        {
            if (_taskCompletionSource != null)
            {
                _taskCompletionSource.SetResult(result);
                SetTask(null, CommandTypeFlags.ReadCommand, null);
            }
        }

        /// <summary>
        /// Waits for the document's current operation after completing the task, so that found
        /// moves the selection only after that operation has finished.
        /// </summary>
        private async Task EndTaskAndAwaitItsCompletion(bool result)
        {
            if (_taskCompletionSource != null)
            {
                _taskCompletionSource.SetResult(result);
                await ActiveModel.DocumentViewModel.CurrentOperation;
                SetTask(null, CommandTypeFlags.ReadCommand, null);
            }
        }

        /// <summary>
        /// An operation change re-evaluates CanFind and CanReplace. A new main text view model
        /// frees the controller bound to the old one and, when a new one exists, queues
        /// CreateFinder on the dispatcher.
        /// </summary>
        private void WordDocumentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WordDocumentViewModel.CurrentOperation))
            {
                CanFindChanged?.Invoke();
                CanReplaceChanged?.Invoke();
            }
            else if (e.PropertyName == nameof(WordDocumentViewModel.MainTextViewModel))
            {
                FreeFinder();

                if ((sender as WordDocumentViewModel).MainTextViewModel != null)
                    Application.Current.Dispatcher.BeginInvoke((Action)CreateFinder);
            }
        }

        /// <summary>
        /// The sub-document info is copied before the deferred lambda uses it, and LastFoundDocId
        /// is stored immediately so CanReplace reflects it at once. The task is completed with true
        /// and navigation happens only if the window is still open.
        /// </summary>
        public void found(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, int pos, int length)
        {
            SubDocumentInfo ownedSubDocInfo = new SubDocumentInfo(subDocInfo);
            LastFoundDocId = findResDocId;
            MSApplication.Current.Dispatcher.BeginInvoke(new Action(async () =>
            {
                if (_dlgFindReplace != null)
                {
                    await EndTaskAndAwaitItsCompletion(true);
                    goToFoundPosition(ownedSubDocInfo, pos, length);
                }
            }));
        }

        /// <summary>
        /// A match in a comment selects that comment thread and goes no further. A match whose
        /// sub-document type or index differs from the active model's is forced into view first;
        /// selection and refocusing of the window then wait until the dispatcher reaches
        /// ApplicationIdle priority. Other matches are selected directly.
        /// </summary>
        private void goToFoundPosition(
            SubDocumentInfo subDocInfo, int pos, int length)
        {
            if (subDocInfo.isCommentSubDocInfo())
            {
                _documentViewModel.PagesViewModel?.ThreadedCommentsVM
                    .SelectCommentThread(subDocInfo.getSubDocumentIndex());
                return;
            }

            if (subDocInfo.getSubDocumentType() != ActiveModel.DocumentTextId
                || subDocInfo.getSubDocumentIndex() != ActiveModel.SubDocumentTextIndex
            )
            {
                IsHittingSubDocument = true;
                _documentViewModel.PagesViewModel?.forceHitSubText(subDocInfo, new TDTextRange(pos, pos + length));
                MSApplication.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    _dlgFindReplace?.Focus();
                    foundInCurrentTextDocument(pos, length);
                    IsHittingSubDocument = false;
                }));
            }
            else
            {
                foundInCurrentTextDocument(pos, length);
            }
        }

        /// <summary>
        /// Selects from pos to pos plus length; for example, pos 120 and length 5 selects 120 to
        /// 125.
        /// </summary>
        private void foundInCurrentTextDocument(int pos, int length)
        {
            // and goto found position           
            ActiveModel.GoToFromFind(pos, pos + length, true);
            _stateFound = true;
            _lastPosition = pos;
        }
        /// <summary>
        /// Turns on special symbols on the UI thread so that a match in hidden text becomes
        /// visible.
        /// </summary>
        public void foundContainsHiddenText()
        {
            // and show special symbol
            MSApplication.Current.Dispatcher.BeginInvoke((Action)
                (() => ActiveModel.ShowSpecialSymbols(true)));
        }

        /// <summary>
        /// Counts each replacement so that notFound and the end-of-selection prompt can report the
        /// total.
        /// </summary>
        public void willReplace(FinderResultDocumentId findResDocId,
            SubDocumentInfo subDocInfo, int pos, int length,
            string replaceText, bool fromReplaceAll)
        {
            _numReplaces++;
        }

        public void didReplace(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, int pos, int length,
            string replaceText, bool fromReplaceAll)
         {
        }

        /// <summary>
        /// End of a find inside a selection: the prompt ends the task if the user declines.
        /// </summary>
        public void notFoundInSelection()
        {
            ContinueEndSelectionSearch(false, true);
        }

        /// <summary>
        /// End of a replace inside a selection: same prompt, with the replacement count when there
        /// is one.
        /// </summary>
        public void notFoundForReplaceInSelection(int lastFoundPos, int length)
        {
            ContinueEndSelectionSearch(true, true);
        }
        
        public void endOfSelectionReached() { }
        public void startedSearchingInWholeDocument() { }
       
        /// <summary>
        /// The runnable is copied, queued asynchronously, and disposed in finally even if run
        /// throws.
        /// </summary>
        public void postOnUiThread(WBERunnable runnable)
        {
            var rCopy = new WBERunnable(runnable);

            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                try
                {
                    rCopy.run();
                }
                finally
                {
                    rCopy.Dispose();
                }
            }));
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the calling thread until the copy has run; when called on the
        /// UI thread it runs inline.
        /// </summary>
        public void invokeOnUIThreadAndWaitToComplete(WBERunnable runnable)
        {
            var rCopy = new WBERunnable(runnable);

            Application.Current.Dispatcher.Invoke(new Action(() => {
                try
                {
                    rCopy.run();
                }
                finally
                {
                    rCopy.Dispose();
                }
            }));
        }

        /// <summary>
        /// Marks the pending task as cancelled on the UI thread and unregisters it.
        /// </summary>
        public void cancelled()
        {
            MSApplication.Current.Dispatcher.BeginInvoke((Action)
                (() =>
                {
                    _taskCompletionSource?.SetCanceled();
                    // We don't want this to be awaited on the document queue of operation
                    SetTask(null, CommandTypeFlags.ReadCommand, null);
                }));
        }

        /// <summary>
        /// Holds a document text id, a sub-text index and an editor view; -1 and null mean unset.
        /// </summary>
        private class ReplaceAllEditorView
        {
            public DocumentEditorTextId DocId;
            public int TextIdx = -1;
            public EditorView editorView = null;
        }

        public void endOfDocumentReached() { }

        /// <summary>
        /// Chooses one localized not-found text per document area and inserts the pattern as its
        /// first format argument.
        /// </summary>
        private static string GetNotFoundLocalizedMessage(
            FinderResultDocumentId findResDocId, string pattern)
        {
            string key = "";

            switch (findResDocId)
            {
                case FinderResultDocumentId.mainText:
                    key = "FindReplaceDialog_FindNotFound";
                    break;
                case FinderResultDocumentId.textbox:
                    key = "FindReplaceDialog_FindNotFound_textbox";
                    break;
                case FinderResultDocumentId.footnote:
                    key = "FindReplaceDialog_FindNotFound_footnote";
                    break;
                case FinderResultDocumentId.endnote:
                    key = "FindReplaceDialog_FindNotFound_endnote";
                    break;
                case FinderResultDocumentId.header:
                    key = "FindReplaceDialog_FindNotFound_header";
                    break;
                case FinderResultDocumentId.footer:
                    key = "FindReplaceDialog_FindNotFound_footer";
                    break;
                case FinderResultDocumentId.comment:
                    key = "FindReplaceDialog_FindNotFound_comment";
                    break;
            }
            return string.Format(LocalizersRegistry.Localize(key), pattern);
        }

        /// <summary>
        /// Same mapping for the replace-all total, with the count as the format argument.
        /// </summary>
        private static string GetReplaceAllCountLocalizedMessage(
            FinderResultDocumentId findResDocId, int numReplaces)
        {
            string key = "";

            switch (findResDocId)
            {
                case FinderResultDocumentId.mainText:
                    key = "FindReplaceDialog_ReplaceAllCount";
                    break;
                case FinderResultDocumentId.textbox:
                    key = "FindReplaceDialog_ReplaceAllCount_textbox";
                    break;
                case FinderResultDocumentId.footnote:
                    key = "FindReplaceDialog_ReplaceAllCount_footnote";
                    break;
                case FinderResultDocumentId.endnote:
                    key = "FindReplaceDialog_ReplaceAllCount_endnote";
                    break;
                case FinderResultDocumentId.header:
                    key = "FindReplaceDialog_ReplaceAllCount_header";
                    break;
                case FinderResultDocumentId.footer:
                    key = "FindReplaceDialog_ReplaceAllCount_footer";
                    break;
                case FinderResultDocumentId.comment:
                    key = "FindReplaceDialog_ReplaceAllCount_comment";
                    break;
            }
            return string.Format(LocalizersRegistry.Localize(key), numReplaces);
        }

        /// <summary>
        /// Always ends the task with false. FindNext and ReplaceNext always show the not-found
        /// text. A replace-all that changed something shows the total (for example 7 replacements
        /// gives the count message with 7) and re-reads the start from the selection. FindPrev, and
        /// a replace-all that changed nothing, show not-found only when no match was reached during
        /// the command.
        /// </summary>
        public void notFound(FinderResultDocumentId findResDocId)
        {
            MSApplication.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                EndTask(false);
                if (_currentCommand == RunningCommand.FindNext ||
                    _currentCommand == RunningCommand.ReplaceNext)
                {
                    ShowMsgToUser(GetNotFoundLocalizedMessage(findResDocId, _findReplaceVM.FindTextTruncated));

                }
                else if (_numReplaces > 0 && _currentCommand == RunningCommand.ReplaceAll)
                {
                    ShowMsgToUser(GetReplaceAllCountLocalizedMessage(findResDocId, _numReplaces));
                    UpdateStartPosition(false, false, true);
                }
                else if (!_stateFound)
                {
                    ShowMsgToUser(GetNotFoundLocalizedMessage(findResDocId, _findReplaceVM.FindTextTruncated));
                }
            }));
        }

        /// <summary>
        /// notFound's work is queued first, so the message and task end come before re-selecting
        /// the last match; a lastFoundPos of -1 means there is nothing to re-select.
        /// </summary>
        public void notFoundForReplace(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, int lastFoundPos, int length)
        {
            notFound(findResDocId);
            if (lastFoundPos != -1)
            {
                SubDocumentInfo ownedSubDocInfo = new SubDocumentInfo(subDocInfo);
                MSApplication.Current.Dispatcher.BeginInvoke(new Action(() => goToFoundPosition(ownedSubDocInfo, lastFoundPos, length)));
            }
        }

        /// <summary>
        /// Yes clears the in-selection flag silently and continues in the whole document. No ends
        /// the task, clears the flag and marks the start for reset when endTask is set or a replace
        /// command is running. It re-reads the selection when a count was shown, and then aborts
        /// the whole-document continuation.
        /// </summary>
        public void ContinueEndSelectionSearch(bool showCount = false, bool endTask = false)
        {
            MSApplication.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The prompt only applies while the dialog is open and searching inside a selection;
                // otherwise nothing is shown and the engine is left waiting for neither continue nor
                // abort.
                if (_dlgFindReplace != null && _findReplaceVM.FlagSearchInSelection && _selectionEndTextPos >= 0)
                {
                    string message = LocalizersRegistry.Localize("FindReplaceDialog_EOS");
                    if (showCount && _numReplaces > 0)
                    {
                        message = string.Format(LocalizersRegistry.Localize("FindReplaceDialog_EndOfSelectionReplaceAllCount"), _numReplaces);
                    }

                    MSMessageBoxResult res = MSMessageBox.Show(message, _dlgFindReplace.Title, MSMessageBoxButton.YesNo, MSMessageBoxImage.Information);
                    if (res == MSMessageBoxResult.Yes)
                    {
                        _findReplaceVM.FlagSearchInSelectionChanged -= SearchInSelectionChanged;
                        _findReplaceVM.FlagSearchInSelection = false;
                        _findReplaceVM.FlagSearchInSelectionChanged += SearchInSelectionChanged;
                        _wordDocFindController.continueLastOperationInWholeDocument();
                    }
                    else
                    {
                        if (endTask || _currentCommand == RunningCommand.ReplaceAll ||
                            _currentCommand == RunningCommand.ReplaceNext)
                        {
                            EndTask(false);
                            _findReplaceVM.FlagSearchInSelectionChanged -= SearchInSelectionChanged;
                            _findReplaceVM.FlagSearchInSelection = false;
                            _findReplaceVM.FlagSearchInSelectionChanged += SearchInSelectionChanged;
                            FinderNeedsToSetStartPos = true;
                            if (showCount && _numReplaces > 0)
                            {
                                UpdateStartPosition(false, false, true);
                            }
                        }
                        _wordDocFindController.abortLastOperationInWholeDocument();
                    }
                }
            }));
        }

        /// <summary>
        /// One end-of-document text per document area, with no format arguments.
        /// </summary>
        private static string GetEndOfDocumentLocalizedString(FinderResultDocumentId findResDocId)
        {
            string key = "";
            switch (findResDocId)
            {
                case FinderResultDocumentId.mainText:
                    key = "FindReplaceDialog_EOD";
                    break;
                case FinderResultDocumentId.textbox:
                    key = "FindReplaceDialog_EOD_textbox";
                    break;
                case FinderResultDocumentId.footnote:
                    key = "FindReplaceDialog_EOD_footnote";
                    break;
                case FinderResultDocumentId.endnote:
                    key = "FindReplaceDialog_EOD_endnote";
                    break;
                case FinderResultDocumentId.header:
                    key = "FindReplaceDialog_EOD_header";
                    break;
                case FinderResultDocumentId.footer:
                    key = "FindReplaceDialog_EOD_footer";
                    break;
                case FinderResultDocumentId.comment:
                    key = "FindReplaceDialog_EOD_comment";
                    break;
            }
            return LocalizersRegistry.Localize(key);
        }

        /// <summary>
        /// Queues the end-of-selection prompt, then synchronously shows the end-of-document message
        /// if search in selection is off. Because Dispatcher.Invoke is used, the calling thread
        /// waits for that message.
        /// </summary>
        public void startPosReached(FinderResultDocumentId findResDocId)
        {
            ContinueEndSelectionSearch();
            MSApplication.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (!_findReplaceVM.FlagSearchInSelection)
                {
                    ShowMsgToUser(GetEndOfDocumentLocalizedString(findResDocId));
                }
            }));
        }

        /// <summary>
        /// Single replacement; keeps the controller's current position.
        /// </summary>
        public Task ReplaceNext()
        {
            return ReplaceNext(false);
        }

        /// <summary>
        /// Marks the start for reset so replace-all covers the current range again, rather than
        /// continuing from the last match.
        /// </summary>
        public Task ReplaceAll()
        {
            FinderNeedsToSetStartPos = true;
            return ReplaceNext(true);
        }

        /// <summary>
        /// Acts only while the finder is running. Switching the flag off restarts from the cursor
        /// with an open end (-1). Switching it on re-reads the selection as the new range.
        /// </summary>
        public void SearchInSelectionChanged()
        {
            if (IsRunningFinder)
            {
                if (!_findReplaceVM.FlagSearchInSelection)
                {
                    FinderNeedsToSetStartPos = true;
                    _initialTextPos = ActiveModel.Model.getEditorView().getStaticCursor().getTextPos();
                    _selectionEndTextPos = -1;
                }
                else
                {
                    UpdateStartPosition(false, _findReplaceVM.FlagSearchInSelection);
                }
            }
        }

        /// <summary>
        /// Last command started; notFound and the end-of-selection prompt choose their messages and
        /// endings from it.
        /// </summary>
        private enum RunningCommand
        {
            FindPrev = 0,
            FindNext = 1,
            ReplaceNext = 2,
            ReplaceAll = 3,
        }
    }
}
