/*
 * The main document window of the word-processing app. On construction it sets up command
 * bindings, tracks the input language and starts clipboard monitoring, and it listens for
 * application-mode changes. On close it detaches the clipboard and mode handlers and shuts the
 * application down. Comment-related commands go through helpers that check whether the comments
 * sidebar is expanded and a threaded comment is being edited; they then refocus that comment, ask
 * the user to resume or discard it, or run the requested action. A native message hook, added once
 * the window handle exists, turns move or resize loops into the OnStartResizing and
 * OnFinishedResizing events.
 */
using MiraLor;
using MiraLor.ResourceManagement;
using MiraLor.Utils;
using MiraLor.Utils.Analytics;
using MSConnect = MiraLor.MSConnect;
using QuareFen;
using QuareFen.AppMode;
using QuareFen.Utils;
using quarefen.wordbe;
using Path = System.IO.Path;
using OfficeSuite.InAppProducts;
using OfficeSuite.Settings;
using OfficeSuite.Wpf.Controls;
using OfficeSuite.Wpf.Controls.Comments;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using WordApp.BaseWordView;
using WordApp.CopyPaste;
using WordApp.PageView;
using WordApp.Sidebars.Comments;
using WordApp.Utils.Analytics;
using WordApp.Views.FileMenu;

namespace WordApp
{
    /// <summary>
    /// Interaction logic for WordWindow.xaml
    /// </summary>
    public partial class WordWindow : MSWindow
    {
        /// <summary>
        /// Returned as it stands by GetUserTemplateFileExtensions, which hands out this same array
        /// on every call.
        /// </summary>
        private static readonly string[] TemplateExtensions = { ".dotx", ".dot", ".dotm" };

        /// <summary>
        /// Win32 WM_ENTERSIZEMOVE and WM_EXITSIZEMOVE, sent when the window enters and leaves its
        /// modal move or size loop; HwndResizingHook matches incoming messages against these two
        /// values.
        /// </summary>
        private const int WmEnterSizeMove = 0x0231;
        private const int WmExitSizeMove = 0x0232;
        /// <summary>
        /// Static, so every WordWindow instance shares the value. loadLanguage writes it from the
        /// constructor and again on each input language change.
        /// </summary>
        private static string _currentInputLanguageName;
        /// <summary>
        /// The code that WordBEDotNet.isoPairToLangCode gives for the current input culture, or 0
        /// when that call reports no mapping. It is exposed read-only through
        /// CurrentInputLanguageCode.
        /// </summary>
        private static int _currentInputLanguageCode;

        /// <summary>
        /// Stays null until CreateFileMenu first runs, so HideFileMenuWindow does nothing before
        /// the menu has been shown once.
        /// </summary>
        private FileMenuView fileMenuWindow;

        /// <summary>
        /// Both events pass this window as their argument and are raised from HwndResizingHook,
        /// through StartResizing and FinishResizing.
        /// </summary>
        public event System.Action<object> OnStartResizing;
        public event System.Action<object> OnFinishedResizing;

        /// <summary>
        /// Held after SourceInitialized so that the resize hook stays tied to this window's native
        /// handle.
        /// </summary>
        private HwndSource hwndSource;

        public WordWindow()
        {
            // Command bindings are set up before the window registers with
            // DelegateAndRoutedCommandsManager. The current input language is loaded before the
            // change handler is attached, so CurrentInputLanguageCode is valid from the start.
            InitializeComponent();
            SetupCommandBindings();
            DelegateAndRoutedCommandsManager.RegisterWindow(this);

            loadLanguage(InputLanguageManager.Current.CurrentInputLanguage);

            // fix input to wordbe according to language
            InputLanguageManager.Current.InputLanguageChanged += Current_InputLanguageChanged;

            // Started here and stopped in OnClosed, after the WindowsClipboard handler has been
            // detached.
            ClipboardMonitor.Start();
            ClipboardMonitor.OnClipboardChange += WindowsClipboard.OnClipboardChange;

            // Removed again in OnClosed so that the shared application mode object no longer calls
            // back into a closed window.
            MSConnect.MSConnect.Instance.ApplicationMode.ModeChanged += ApplicationMode_ModeChanged;
        }

        public static int CurrentInputLanguageCode
        {
            get { return _currentInputLanguageCode; }
        }
        /// <summary>
        /// Only tells the file menu view that it was deactivated. The host's visibility is driven
        /// separately, by the ShowHideFileMenu handler added in CreateFileMenu.
        /// </summary>
        public override void HideFileMenuWindow()
        {
            if (fileMenuWindow != null)
            {
                fileMenuWindow.FileMenuDeactivated();
            }
        }

        /// <summary>
        /// Creates the menu on first use. The selection is queued on the dispatcher rather than
        /// called directly, so it runs after the current message has finished being handled.
        /// </summary>
        public override void ShowFileMenuWindow(string selectedMenu, bool disableBackCommand = false, IFileMenuItemParameters parameters = null)
        {
            CreateFileMenu();

            if (fileMenuWindow != null)
            {
                Dispatcher.BeginInvoke((Action)delegate ()
                {
                    fileMenuWindow.SelectFileMenu(selectedMenu, disableBackCommand, parameters);
                });
            }
        }

        /// <summary>
        /// Creates the file menu view on first use, in the file menu host of the window's template
        /// (outside the content, which the print preview borrows). A close request from the menu
        /// hides it, and the host shows it only while the file menu is visible.
        /// </summary>
        private void CreateFileMenu()
        {
            if (fileMenuWindow != null)
            {
                return;
            }

            // FindName returns null when the template has no element of that name, and setting
            // Content below would then throw. This method must therefore run after the template
            // has been applied.
            var fileMenuHost = (ContentControl)Template.FindName("xFileMenuHost", this);
            fileMenuWindow = new FileMenuView();
            fileMenuWindow.FileMenuCloseRequested += (sender, e) => HideFileMenu();
            fileMenuHost.Content = fileMenuWindow;
            // This is subscribed only once, because the early return above stops later calls from
            // adding further handlers.
            ShowHideFileMenu += (sender, visible) => fileMenuHost.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override string[] AppleiWorkFileExtensions
        {
            get
            {
                // A new array is built on each read; the two-part ".pages.zip" is listed alongside
                // ".pages".
                return new string[]
                {
                    ".pages",
                    ".pages.zip",
                };
            }
        }

        protected override string[] DragDropFileOpenExtensions
        {
            get
            {
                // Without a view model there is no filter list, so drag-and-drop accepts no
                // extensions.
                if (ViewModel == null) return new string[0];
                string[] extensions = ViewModel.FileAppOpenExtensions();
                // Strips the wildcard from each filter pattern; for example, "*.docx" becomes
                // ".docx".
                for (int index = 0; index < extensions.Length; ++index)
                {
                    extensions[index] = extensions[index].Replace("*", "");
                }

                return extensions;
            }
        }

        /// <summary>
        /// A task counts as running when the base reports one, or when the document view model
        /// refuses AnyCommand. Comparing with false means a null DocumentViewModel does not count
        /// as a running task.
        /// </summary>
        protected override bool HasRunningTask => base.HasRunningTask || DocumentViewModel?.CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand) == false;

        /// <summary>
        /// Works like DragDropFileOpenExtensions, but leaves out the exact patterns "*.txt" and
        /// "*.pdf". Equals is an ordinal, case-sensitive match, so {"*.docx", "*.txt"} gives
        /// {".docx"}, while "*.TXT" would be kept.
        /// </summary>
        protected string[] CheckDefaultsExtensions
        {
            get
            {
                if (ViewModel == null) return new string[0];
                string[] extensionsFilter = ViewModel.FileAppOpenExtensions();

                var checkDefaultExtensions = new List<string>(extensionsFilter.Length);

                for (int index = 0; index < extensionsFilter.Length; ++index)
                {
                    if (extensionsFilter[index].Equals("*.txt") || extensionsFilter[index].Equals("*.pdf")) continue;
                    checkDefaultExtensions.Add(extensionsFilter[index].Replace("*", ""));
                }
                return checkDefaultExtensions.ToArray();
            }
        }

        /// <summary>
        /// Save is blocked in any view mode (IsViewMode), whereas Save As below is blocked only
        /// when IsUserViewMode is set.
        /// </summary>
        protected override bool CanSaveExecute()
        {
            return base.CanSaveExecute() && !MSConnect.MSConnect.Instance.ApplicationMode.IsViewMode;
        }

        protected override bool CanSaveAsExecute()
        {
            return base.CanSaveAsExecute() && !MSConnect.MSConnect.Instance.ApplicationMode.IsUserViewMode;
        }

        protected override string[] GetUserTemplateFileExtensions()
        {
            return TemplateExtensions;
        }

        protected override QuareFen.Utils.FilesConversion.PDFExportFormat? GetConvertFromPDFFormat()
        {
            // PDF conversion always asks for the Reflow format; ShouldConvertPdf below always
            // returns true.
            return QuareFen.Utils.FilesConversion.PDFExportFormat.Reflow;
        }

        protected override void OnInitialized(EventArgs e)
        {
            // The handler is attached before base.OnInitialized, and it removes itself on first
            // run, so the hook is added only once.
            SourceInitialized += WordWindow_SourceInitialized;
            base.OnInitialized(e);
        }

        private void WordWindow_SourceInitialized(object sender, EventArgs e)
        {
            SourceInitialized -= WordWindow_SourceInitialized;
            // PresentationSource.FromVisual only gives an HwndSource once the native handle
            // exists, which is why this runs on SourceInitialized and not in the constructor.
            hwndSource = (HwndSource)PresentationSource.FromVisual(this);
            hwndSource.AddHook(HwndResizingHook);
        }

        private void Current_InputLanguageChanged(object sender, InputLanguageEventArgs e)
        {
            loadLanguage(e.NewLanguage);
        }

        /// <summary>
        /// Maps the culture name, such as "en-US", through isoPairToLangCode. When the pair's first
        /// field is false, the code falls back to 0. The display name is stored on every call.
        /// </summary>
        private void loadLanguage(CultureInfo info)
        {
            _currentInputLanguageName = info.DisplayName;

            BoolIntPair pair = WordBEDotNet.isoPairToLangCode(info.Name);
            if (pair.first)
            {
                _currentInputLanguageCode = pair.second;
            }
            else
            {
                _currentInputLanguageCode = 0;
            }
        }

        protected override InputBindingCollection GetModuleInputBindings
        {
            // The as-cast yields null when the "WordInputBindings" resource is missing or is not
            // an InputBindingCollection.
            get { return MSApplication.Current.Resources["WordInputBindings"] as InputBindingCollection; }
        }

        public override void OnApplyTemplate()
        {

            base.OnApplyTemplate();
        }

        protected override void OnVerifyFileAssociations()
        {
            var repository = CommonServiceLocator.ServiceLocator.Current.GetInstance<IApplicationSettingsRepository>();

            // The suppress flag is passed by ref to the verification call, which may change it,
            // and the resulting value is written back below.
            var suppressPrompt = repository.Read<IFileAssociationSettings>().SuppressFileAssociationsPrompt;

            // Path.GetExtension returns null when there is no document and so no local file path.
            var extension = Path.GetExtension(ViewModel.Document?.LocalFilePath);

            // Windows 10 and later use a separate verification routine with a different localized
            // prompt key.
            if(Windows10Detector.IsWindows10OrHigher())
            {
                FileAssociationsUtils.VerifyFileAssociationsWin10(extension, OfficeSuite.Localization.LocalizersRegistry.Localize("DocumentsApplicationName"),
                OfficeSuite.Localization.LocalizersRegistry.Localize("WordConfigureFileAssociationsWin10"), ref suppressPrompt);
            }
            else
            {
                FileAssociationsUtils.VerifyFileAssociations(extension, OfficeSuite.Localization.LocalizersRegistry.Localize("DocumentsApplicationName"),
                OfficeSuite.Localization.LocalizersRegistry.Localize("WordConfigureFileAssociations"), ref suppressPrompt);
            }

            // The flag is written back whether or not the verification changed it.
            repository.Write<IFileAssociationSettings>(settings =>
            {
                settings.SuppressFileAssociationsPrompt = suppressPrompt;
            });
        }

        protected override void OnClosed(EventArgs e)
        {
            // The clipboard handler is detached between stopping WindowsClipboard and stopping
            // ClipboardMonitor.
            WindowsClipboard.Stop();
            ClipboardMonitor.OnClipboardChange -= WindowsClipboard.OnClipboardChange;
            MSConnect.MSConnect.Instance.ApplicationMode.ModeChanged -= ApplicationMode_ModeChanged;
            ClipboardMonitor.Stop();
            base.OnClosed(e);

            // Runs after base.OnClosed, so closing this window ends the whole application.
            Application.Current.Shutdown();
        }

        protected override bool CanClose()
        {
            // With no document view model, nothing blocks closing.
            return DocumentViewModel == null || DocumentViewModel.CanClose();
        }

        protected override Task SaveDocumentBeforeClose()
        {
            // Only an in-progress threaded comment edit changes the flow. Answering Yes when the
            // comments control is found queues focus onto that comment and returns a faulted task
            // instead of saving. Answering No, or not finding the control, falls through to the
            // base save without discarding the edit.
            if (DocumentViewModel?.PagesViewModel?.ThreadedCommentsVM?.IsEditingComment == true)
            {
                if (ShowResumeDiscardDialog() == MSMessageBoxResult.Yes)
                {
                    var threadedCommentsControl = this.FindChildByType<ThreadedCommentsControl>();
                    if (threadedCommentsControl != null)
                    {
                        ShowFileMenu(false, "Open");
                        // Background priority lets pending input and layout work run before focus
                        // moves to the edited comment.
                        Dispatcher.BeginInvoke((Action)threadedCommentsControl.FocusAndHighlightCurrentlyEditedComment, DispatcherPriority.Background);
                        return Task.FromException(new OperationCanceledException("User decided to resume editing comment instead of closing the app."));
                    }
                }
            }

            return base.SaveDocumentBeforeClose();
        }

        private void ApplicationMode_ModeChanged(object sender, ApplicationModeChangedEventArgs e)
        {
            // Only a change from premium to non-premium hides the theme sidebar. Premium to free
            // hides it; free to premium, or no change in premium status, does nothing.
            // Dispatcher.Invoke runs the hide synchronously on the application's UI thread.
            if (e.OldMode.IsPremium != e.NewMode.IsPremium && !e.NewMode.IsPremium)
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (MSApplication.Current.Resources["ChangeThemeSideBar"] is SideBarBase messageBarWindow)
                    {
                        HideSideBar(messageBarWindow);
                    }
                });
        }

        /// <summary>
        /// Null when there is no document, when the document is not a WordDocumentViewModel, or
        /// when there is no active editing view model. The review handlers call it with ?. for this
        /// reason.
        /// </summary>
        internal WordDocumentEditorCommands WordDocumentEditorCommands => (ViewModel.Document as WordDocumentViewModel)?.ActiveEditingViewModel?.DocumentEditorCommands;
        internal WordDocumentViewModel DocumentViewModel => ViewModel.Document as WordDocumentViewModel;

        private void ChangeThemeSideBar_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The sidebar is shown through the application's main window, cast to
            // OfficeWindowBase, and not through this instance.
            if (MSApplication.Current.Resources["ChangeThemeSideBar"] is SideBarBase messageBarWindow)
            {
                (MSApplication.Current.MainWindow as OfficeWindowBase).ShowSideBar(messageBarWindow);
            }
        }
        /// <summary>
        /// Returns IntPtr.Zero and never sets handled, so every message still gets its normal
        /// processing; the hook only observes.
        /// </summary>
        private IntPtr HwndResizingHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WmEnterSizeMove:
                    StartResizing();
                    break;
                case WmExitSizeMove:
                    FinishResizing();
                    break;
                default:
                    break;
            }

            return IntPtr.Zero;
        }

        private void StartResizing()
        {
            OnStartResizing?.Invoke(this);
        }
        private void FinishResizing()
        {
            OnFinishedResizing?.Invoke(this);
        }

        protected override bool ShouldConvertPdf()
        {
            return true;
        }

        /// <summary>
        /// Focus goes to the window first. When a document is loaded, a GotKeyboardFocus handler is
        /// added; it removes itself once it has passed focus on to the main text view.
        /// </summary>
        public void KeepFocusForMainTextCursor()
        {
            Focus();
            if (DocumentViewModel?.hasDocument == true)
            {
                // Text tool requires focus for showing cursor
                GotKeyboardFocus += MainTextGotKeyboardFocus;
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // With automation off, the default WPF peer is kept; any other mode gets a
            // WordWindowAutomationPeer.
            if (AppConfiguration.AutomationMode == AutomationMode.off)
            {
                return base.OnCreateAutomationPeer(); 
            }
            else
            {
                return new WordWindowAutomationPeer(this);
            }
        }

        #region Comment Bubbles

        /// <summary>
        /// Points the comments sidebar's DataContext at this window's view model. Does nothing if
        /// the "CommentsSideBar" resource is missing or is not a SideBarBase.
        /// </summary>
        internal void UpdateSidebarsDataContext()
        {
            if (MSApplication.Current.Resources["CommentsSideBar"] is SideBarBase commentsSideBar)
            {
                commentsSideBar.DataContext = ViewModel;
                // The handler is removed before it is added, so repeated calls keep a single
                // Closing handler and the resume or discard prompt runs once per close.
                commentsSideBar.Closing -= CommentsSideBar_Closing;
                commentsSideBar.Closing += CommentsSideBar_Closing;
            }
        }
        /// <summary>
        /// Closing is cancelled only when a comment is being edited, the user answers Yes, and the
        /// threaded comments control is found in the sidebar window. Answering No discards the edit
        /// and lets the close go ahead. If the control is not found, nothing is cancelled or
        /// discarded.
        /// </summary>
        private void CommentsSideBar_Closing(object sender, CancelEventArgs e)
        {
            if (DocumentViewModel?.PagesViewModel?.ThreadedCommentsVM?.IsEditingComment == true)
            {
                var dialogResult = ShowResumeDiscardDialog();
                var threadedComments = MSApplication.SideBarWindow.FindChildByType<ThreadedCommentsControl>();
                if (threadedComments != null)
                {
                    if (dialogResult == MSMessageBoxResult.Yes)
                    {
                        threadedComments.FocusAndHighlightCurrentlyEditedComment();
                        e.Cancel = true;
                    }
                    else
                    {
                        threadedComments.DiscardCurrentlyEditedComment();
                    }
                }
            }
        }

        /// <summary>
        /// Every caller in this file treats Yes as resume editing and No as discard.
        /// </summary>
        internal static MSMessageBoxResult ShowResumeDiscardDialog()
        {
            return MSMessageBox.Show(OfficeSuite.Localization.LocalizersRegistry.Localize("ThreadedComments_ResumeDiscardMessage"), MSApplication.ApplicationName, MSMessageBoxButton.YesNo, MSMessageBoxImage.Asterisk, "dialogResumeDiscard");
        }

        #endregion

        /// <summary>
        /// Each binding's flags decide which document states allow it. Bindings given a premium
        /// feature id become PremiumFeatureCommandBinding. This runs from the constructor, and each
        /// further call would add a second binding per command.
        /// </summary>
        public void SetupCommandBindings()
        {
            AddCommandBinding(ApplicationCommands.Undo, UndoExecuted, CanExecuteUndo, CommandTypeFlags.ChangeCommand);
            AddCommandBinding(OfficeCommandsBase.RedoRepeat, RedoRepeatExecuted, CanExecuteRedoRepeat, CommandTypeFlags.ChangeCommand);

            AddCommandBinding(OfficeCommandsBase.ShowComments, ShowCommentsExecuted, CanExecuteShowComments, CommandTypeFlags.ReadCommand);
            AddCommandBinding(WordCommands.ToggleCommentsSidebar, ToggleCommentsSidebarExecuted, CanExecuteToggleCommentsSidebar, CommandTypeFlags.ReadCommand);
            AddCommandBinding(WordCommands.WordInsertComment, WordInsertCommentExecuted, CanExecuteWordInsertComment, CommandTypeFlags.ChangeCommand, "Threaded Comment");
            AddCommandBinding(WordCommands.WebView, WebViewExecuted, CanExecuteWebView, CommandTypeFlags.ChangeCommand);
            // Its own can-execute is always true, so its availability rests only on the
            // LoadingCommand flag check added by AddCommandBinding.
            AddCommandBinding(WordCommands.ChangeThemeSideBar, ChangeThemeSideBar_Executed, (s, e) => e.CanExecute = true, CommandTypeFlags.LoadingCommand, "Themes");

            // All four revision display modes share one can-execute, which only requires a loaded
            // document.
            AddCommandBinding(WordCommands.ReviewRevisionEntireText, ReviewRevisionEntireTextExecuted, CanExecuteVisualizationModeChange, CommandTypeFlags.ReadCommand);
            AddCommandBinding(WordCommands.ReviewRevisionOriginal, ReviewRevisionOriginalExecuted, CanExecuteVisualizationModeChange, CommandTypeFlags.ReadCommand);
            AddCommandBinding(WordCommands.ReviewRevisionFinal, ReviewRevisionFinalExecuted, CanExecuteVisualizationModeChange, CommandTypeFlags.ReadCommand);
            AddCommandBinding(WordCommands.ReviewRevisionSimpleMarkup, ReviewRevisionSimpleMarkupExecuted, CanExecuteVisualizationModeChange, CommandTypeFlags.ReadCommand);

            // Both balloon commands share one can-execute, which needs pages and at least one
            // comment.
            AddCommandBinding(WordCommands.ReviewNextCommentBalloon, ReviewNextCommentBalloonExecuted, CanExecuteNextPreviousBalloon, CommandTypeFlags.ReadCommand);
            AddCommandBinding(WordCommands.ReviewPrevCommentBalloon, ReviewPrevCommentBalloonExecuted, CanExecuteNextPreviousBalloon, CommandTypeFlags.ReadCommand);
        }

        #region Command Binding Helpers

        /// <summary>
        /// The handler's result is ANDed with the flag check, which can only clear CanExecute. For
        /// example, if CanUndo is true but CanExecuteCommandWithFlags(ChangeCommand) is false, Undo
        /// is disabled; a null DocumentViewModel also gives false. handlerCanExecute must therefore
        /// set CanExecute to true for the command to be enabled.
        /// </summary>
        private void AddCommandBinding(RoutedCommand cmd, ExecutedRoutedEventHandler handler, CanExecuteRoutedEventHandler handlerCanExecute, CommandTypeFlags flags, string premiumFeatureId = null)
        {
            // The two branches differ only in binding type; the premium binding also carries
            // premiumFeatureId.
            var binding = premiumFeatureId == null
                ? new CommandBinding(cmd, handler, (s, e) =>
                {
                    handlerCanExecute?.Invoke(s, e);
                    e.CanExecute &= DocumentViewModel?.CanExecuteCommandWithFlags(flags) ?? false;
                })
                : new PremiumFeatureCommandBinding(cmd, premiumFeatureId, handler, (s, e) =>
                {
                    handlerCanExecute?.Invoke(s, e);
                    e.CanExecute &= DocumentViewModel?.CanExecuteCommandWithFlags(flags) ?? false;
                });
            CommandBindings.Add(binding);
        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// Null-propagating shortcuts that the handlers below use to reach the pages and threaded
        /// comments view models.
        /// </summary>
        private WordPagesViewModel PagesVM => DocumentViewModel?.PagesViewModel;
        private WordThreadedCommentsViewModel ThreadedCommentsVM => PagesVM?.ThreadedCommentsVM;

        #region Redo Repeat
        private void CanExecuteRedoRepeat(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentViewModel?.CanRedoRepeat() ?? false;
        }
        private void RedoRepeatExecuted(object sender, EventArgs args)
        {
            DocumentViewModel?.RedoRepeat();
        }
        #endregion

        #region Undo
        private void CanExecuteUndo(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentViewModel?.CanUndo() ?? false;
        }
        private void UndoExecuted(object sender, EventArgs args)
        {
            DocumentViewModel?.Undo();
        }
        #endregion

        #region Show Comments
        private void CanExecuteShowComments(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever a pages view model exists; AddCommandBinding additionally requires
            // ReadCommand.
            e.CanExecute = PagesVM != null;
        }
        private void ShowCommentsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ShowAndSelectCommentsSidebar();
        }
        #endregion

        #region Threaded Comments Sidebar Toggling
        private void CanExecuteToggleCommentsSidebar(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PagesVM != null;
        }
        private void ToggleCommentsSidebarExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Toggling runs only after any in-progress comment edit has been resumed or discarded;
            // a resume choice skips the toggle.
            AskResumeOrDiscardComment(DocumentViewModel.ToggleCommentsSidebarExpanded);
        }
        #endregion

        #region Insert Comment
        private void CanExecuteWordInsertComment(object sender, CanExecuteRoutedEventArgs e)
        {
            // Asks with the same null argument that InsertComment receives below.
            e.CanExecute = PagesVM?.CanInsertComment(null) ?? false;
        }
        private void WordInsertCommentExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // If a comment is already being edited in the expanded sidebar, that comment is
            // refocused and no insert happens. Unlike the review and web view commands, no prompt
            // is shown.
            ResumeCommentOr(() => PagesVM.InsertComment(null));
        }
        #endregion

        #region WebView
        private void CanExecuteWebView(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentViewModel?.CanSwitchPageWebView() ?? false;
        }
        private void WebViewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            AskResumeOrDiscardComment(WebViewExecutedImpl);
        }
        #endregion

        #region Review
        private void CanExecuteVisualizationModeChange(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentViewModel?.hasDocument ?? false;
        }
        private void ReviewRevisionEntireTextExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Switches at once with no resume or discard prompt, unlike the other three revision
            // modes.
            WordDocumentEditorCommands?.ReviewRevisionEntireText();
        }
        private void ReviewRevisionSimpleMarkupExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            AskResumeOrDiscardComment(() => WordDocumentEditorCommands?.ReviewRevisionSimpleMarkup());
        }
        private void ReviewRevisionOriginalExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            AskResumeOrDiscardComment(() => WordDocumentEditorCommands?.ReviewRevisionOriginal());
        }
        private void ReviewRevisionFinalExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            AskResumeOrDiscardComment(() => WordDocumentEditorCommands?.ReviewRevisionFinal());
        }
        private void CanExecuteNextPreviousBalloon(object sender, CanExecuteRoutedEventArgs e)
        {
            // Needs both a pages view model and at least one comment; a null document view model
            // gives false.
            e.CanExecute = PagesVM != null && DocumentViewModel?.HasComments() == true;
        }
        private void ReviewNextCommentBalloonExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The sidebar is expanded or selected first, then the next comment command runs. A
            // null ThreadedCommentsVM or command skips the step without error.
            OpenOrSelectSidebarAnd(() => ThreadedCommentsVM?.NextCommentCommand?.Execute(null));
        }
        private void ReviewPrevCommentBalloonExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            OpenOrSelectSidebarAnd(() => ThreadedCommentsVM?.PreviousCommentCommand?.Execute(null));
        }
        #endregion

        #region Utility
        /// <summary>
        /// Yes keeps the edit, refocuses it and skips onDiscard. No discards the edit, then runs
        /// onDiscard. With no expanded sidebar or no edit in progress, onDiscard runs directly.
        /// </summary>
        private void AskResumeOrDiscardComment(Action onDiscard)
        {
            if (TryGetExpandedCommentsSidebar(out SideBarBase _, out ThreadedCommentsControl threadedComments) && threadedComments.IsEditingComment)
            {
                if (ShowResumeDiscardDialog() == MSMessageBoxResult.Yes)
                {
                    threadedComments.FocusAndHighlightCurrentlyEditedComment();
                    return;
                }
                else
                {
                    threadedComments.DiscardCurrentlyEditedComment();
                }
            }
            onDiscard?.Invoke();
        }
        /// <summary>
        /// Like AskResumeOrDiscardComment, but it never prompts: an in-progress edit is always
        /// resumed and the action is skipped.
        /// </summary>
        private void ResumeCommentOr(Action actionIfNotEditingComment)
        {
            if (TryGetExpandedCommentsSidebar(out SideBarBase _, out ThreadedCommentsControl threadedComments) && threadedComments.IsEditingComment)
            {
                threadedComments.FocusAndHighlightCurrentlyEditedComment();
                return;
            }
            actionIfNotEditingComment?.Invoke();
        }
        /// <summary>
        /// Returns true only when the "CommentsSideBar" resource exists and is expanded.
        /// threadedComments is the sidebar's Content as a ThreadedCommentsControl, so it can still
        /// be null when this returns true.
        /// </summary>
        private bool TryGetExpandedCommentsSidebar(out SideBarBase sidebar, out ThreadedCommentsControl threadedComments)
        {
            sidebar = null;
            threadedComments = null;
            if ((MSApplication.Current.Resources["CommentsSideBar"] as SideBarBase) is SideBarBase comments)
            {
                if (comments.IsExpanded)
                {
                    sidebar = comments;
                    threadedComments = comments.Content as ThreadedCommentsControl;
                    return true;
                }
            }
            return false;
        }
        private void ShowAndSelectCommentsSidebar()
        {
            // An expanded sidebar is selected. Otherwise expansion is requested through the
            // document view model's CommentsSidebarExpanded.
            if (TryGetExpandedCommentsSidebar(out SideBarBase sidebar, out ThreadedCommentsControl _))
            {
                sidebar.Select();
            }
            else
            {
                DocumentViewModel.CommentsSidebarExpanded = true;
            }
        }
        private void OpenOrSelectSidebarAnd(Action action)
        {
            ShowAndSelectCommentsSidebar();
            action?.Invoke();
        }
        /// <summary>
        /// Switches the view first and then records the switch_to_web_view analytics event.
        /// </summary>
        private void WebViewExecutedImpl()
        {
            DocumentViewModel.SwitchPageWebView();
            MSGA4Analytics.TrackEvent(WordApp.Utils.Analytics.WebViewEvents.switch_to_web_view, null);
        }
        #endregion
        #endregion
        /// <summary>
        /// Does nothing in print preview, or when there is no main text view model, because null ==
        /// false is false. The handler stays attached until the active view is a WordBaseView. It
        /// then removes itself and queues FocusCursor(false) at Background priority.
        /// </summary>
        private void MainTextGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (DocumentViewModel?.MainTextViewModel?.InPrintPreviewMode == false)
            {
                // Used only for main text. Header/Footers have their own mechanism
                // If focus goes back to FrameworkElement of Main text then it's transfered to the actual BaseWordView
                var fe = DocumentViewModel?.ActiveViewModel?.ActiveView;
                if (fe is WordBaseView baseView)
                {
                    GotKeyboardFocus -= MainTextGotKeyboardFocus;
                    Dispatcher.BeginInvoke((Action)(() => baseView.FocusCursor(false)), DispatcherPriority.Background);
                }
            }
        }
    }
}
