/*
 * Backs one open word-processing document in the WPF app. It owns the engine document object,
 * builds a page or web presenter view model over it, and exposes state and commands for data
 * binding. Long engine work such as load, recover, reload, save, export, undo and statistics is
 * registered in _tasks as a load, read or change task. CanExecuteCommandWithFlags combines that
 * task state with print preview, view mode and drive sync to decide which commands may run. Engine
 * callbacks arrive through the nested listener classes, which marshal onto the dispatcher and
 * settle an AsyncTask; that task's success, fail and cancel handlers then complete
 * _taskCompletionSource for the awaiting caller. While a change task runs, the active editing view
 * is cleared and work posted to the UI thread is queued until the task ends.
 */
using CommonServiceLocator;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using MarkupConverter;
using QuareFen.Logging;
using QuareFen.Telemetry;
using QuareFen.Wpf.AccentMarks;
using QuareFen.Wpf.AccentMarks.SequenceKeyGesture;
using OfficeSuite.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WordApp.CopyPaste;
using WordApp.DocProperties;
using WordApp.DocProperties.Paragraph.ViewModels;
using WordApp.Dialogs;
using WordApp.PageView;
using WordApp.Settings;
using WordApp.Sidebars.Bookmarks;
using WordApp.SubDocumentViews;
using WordApp.Utils;
using WordApp.utils;
using WordApp.WebView;

namespace WordApp
{
	/// <summary>
	/// Also acts as the accent-mark sequence gesture listener, registered in the constructor, so
	/// OnStateChanged can show the shortcut being captured.
	/// </summary>
	public class WordDocumentViewModel : MiraLor.OfficeDocumentViewModel, ISequenceGestureStateListener
	{
		private BookmarksViewModel _bookmarksVM;
		/// <summary>
		/// These last-used colours are static, so every open document shares them. Each Reference
		/// starts empty, except the highlight colour, which starts as yellow.
		/// </summary>
		public static Reference<DocProperties.WordColorItem> LastColor { get; } = new(null);

		public static Reference<DocProperties.WordColorItem> LastUnderlineColor { get; } = new(null);

		public static Reference<DocProperties.WordColorItem> LastShapeFillColor { get; } = new(null);

		public static Reference<DocProperties.WordColorItem> LastShapeLineColor { get; } = new(null);

		public static Reference<Color> LastHighlightColor { get; } = new(Colors.Yellow);

		public static Reference<DocProperties.WordColorItem> LastPageColor { get; } = new(null);
		private WordPageBackgroundViewModel _pageBackgroundViewModel;

		/// <summary>
		/// Raised by the MainWordDocument setter so that bindings on hasDocument are re-read
		/// whenever the engine document is set or cleared.
		/// </summary>
		private static readonly string hasDocumentProperty = "hasDocument";
		private bool _trackChanges;

		/// <summary>
		/// Assigned once by the static constructor; it stays null if creating the localizer throws.
		/// </summary>
		private static readonly WinLocalizer Localizer;

		private bool _revisionBalloons;
		private bool _spellCheckEnabled = true;

		private bool _simpleMarkup;

		//do not reset this to WBETrackingVisual.entire_text when changing TrackChanges.
		private quarefen.wordbe.TrackingVisualMode _trackChangesVisualizationMode = quarefen.wordbe.TrackingVisualMode.entire_text;
		private MouseSelectionCommand _mouseSelectionCommand;
		private static readonly string mainTextViewModelProperty = "MainTextViewModel";
		private static readonly string PagesViewModelProperty = "PagesViewModel";
		private static readonly string mainTextWebViewModelProperty = "MainTextWebViewModel";
		/// <summary>
		/// Tracks the running load, read and change tasks. Its TasksChanged event drives
		/// TasksStateChanged, and every "can execute" check reads it.
		/// </summary>
		private readonly LoadReadChangeTasksHolder _tasks = new LoadReadChangeTasksHolder();
		/// <summary>
		/// Null until VisibleRuler is first read, then caches the setting so the settings
		/// repository is not read again.
		/// </summary>
		private bool? _visibleRuler = null;
		/// <summary>
		/// Completion source for the load, save or export in flight. Each such operation replaces
		/// it, and the matching On* handler completes it and then clears it.
		/// </summary>
		private TaskCompletionSource<string> _taskCompletionSource;
		/// <summary>
		/// Compared with the file length in bytes before a plain or unrecognised text file is
		/// opened; a larger file fails the open with the localized message keyed below.
		/// </summary>
		public const long fileSizeLimit = 536870912;
		private const string fileSizeLimitMessage = "FileSizeIsLargerThanLimit";
		/// <summary>
		/// True while callAsyncTaskImpl waits for a background action; DispatchInputActionBlocker
		/// keeps re-posting itself for as long as this is set.
		/// </summary>
		private bool _blockInputQueue;
		/// <summary>
		/// How long callAsyncTaskImpl waits for an action before it returns and lets input through
		/// again; RunLongOperation overrides it through _overrideMaxTaskExecutionDelay.
		/// </summary>
		private static readonly TimeSpan DefaultMaxTaskExecutionDelay = TimeSpan.FromSeconds(0.7);
		private TimeSpan? _overrideMaxTaskExecutionDelay;
		private TableStylesViewModel _tableStylesVM;
		private string _currentShortcutSequence;

		public event UndoRedoEventHandler WordDocumentUndoRedoExecuted;

		public System.Collections.Generic.Dictionary<quarefen.wordbe.EditorView.NumberingType, Action> LastInsertedListCommand { get; } = new();
		public delegate void UndoRedoEventHandler();

		private quarefen.wordbe.WBEWordDocument _document;
		private DocumentThemeViewModel _documentThemeViewModel;
		private TOCPreviewViewModel _tocPreviewViewModel;
		private AsyncTask _statisticsTask;
		private WBEWordDocumentListenerImpl _docListener;
		private quarefen.wordbe.WBEDocumentOperationListener _taskListener;

		private WordBasePresenterViewModel _wordMainTextViewModel;
		private WordBasePresenterViewModel _wordSubTextViewModel;
		private WordBasePresenterViewModel _activeViewVM;
		private WordBasePresenterViewModel _activeEditingVM;
		/// <summary>
		/// Read by CanExecuteCommandWithFlags, which blocks commands that lack the print-preview
		/// flag while this is true.
		/// </summary>
		protected bool _printPreviewMode = false;

		private BindingList<MiraLor.FileMenuInfoPropertyViewModel> _properties;
		/// <summary>
		/// Number of entries the file menu supplied before this class appended its own;
		/// UpdateDocumentProperties trims the list back to this count on every refresh.
		/// </summary>
		private int _numberOfBaseProperties;
		private WordDocumentStatistics _statistics;
		/// <summary>
		/// Set only when statistics reach 1000 per mille; GetWordsCount reads it and resets it to
		/// null.
		/// </summary>
		private int? _lastCollectedNumWords;
		/// <summary>
		/// Extension string handed back as the result of open, save and export, for example
		/// ".docx", or ".dotx" for a DOCX-format template.
		/// </summary>
		private string _realFileFormat;

		private WindowsCharsetConverter _charsetConverter;

		/// <summary>
		/// True from the start of saveAsync until ClearSaving runs; CanClose refuses while it is
		/// set.
		/// </summary>
		private bool _isSaveInProgress = false;
		private FindReplaceDialogApp _findReplace;

		private readonly OfficeSuite.Settings.IApplicationSettingsRepository applicationSettingsRepository;
		private MiraLor.ViewModels.IDocumentDialogService dialogService;

		/// <summary>
		/// Installs a single localizer for the engine's string lookups, shared by all instances. A
		/// failure is logged and leaves Localizer null instead of letting the static constructor
		/// throw, which would make the type unusable.
		/// </summary>
		static WordDocumentViewModel()
		{
			try
			{
				Localizer = new WinLocalizer();
				quarefen.wordbe.StringToStdStringLocalizerAdapter.setLocalizer(Localizer);
			}
			catch (Exception ex)
			{
				Log.WriteRelease(nameof(WordDocumentViewModel), "Could not set win localizer!");
				Log.WriteRelease(nameof(WordDocumentViewModel), ex.StackTrace);
			}
		}

		/// <summary>
		/// Wires the instance to application-wide sources (application mode, accent-mark input) and
		/// to its own change events; CloseDocument later removes the application-mode and task
		/// handlers. No engine document exists yet: New, OpenAsync, RecoverAsync or ReloadFile
		/// assigns MainWordDocument.
		/// </summary>
		public WordDocumentViewModel(MiraLor.ViewModels.DocumentViewModelDependencies dependencies, bool isMainDocument = true)
			: base(dependencies, isMainDocument)
		{
			MiraLor.MSConnect.MSConnect.Instance.ApplicationMode.PropertyChanged += ApplicationModePropertyChanged;
			_tasks.TasksChanged += TasksStateChanged;
			BulletsAndNumberingViewModel = new BulletsAndNumberingViewModel(this);
			_dispatcher = ServiceLocator.Current.GetInstance<Utils.IDispatcher>();
			_changeEvents = new WordDocumentChangeEvents(_dispatcher);
			applicationSettingsRepository = ServiceLocator.Current.GetInstance<OfficeSuite.Settings.IApplicationSettingsRepository>();
			ChangeEvents.StyleChanged += UpdateStylesList;
			ChangeEvents.ThemeChanged += UpdateStylesList;
			// DocumentTableStyles reads the engine document, so this refresh relies on theme
			// changes arriving only after a document is set.
			ChangeEvents.ThemeChanged += () => { TableStylesVM?.RefreshTableStyles(DocumentTableStyles); };
			ChangeEvents.TrackingStateChanged += UpdateTrackChangesState;
			ChangeEvents.AuthorsChanged += UpdateAuthors;
			ServiceLocator.Current.GetInstance<AccentMarksInputService>().SetListener(this);
			ShowTagManagerConfigCommand = new Prism.Commands.DelegateCommand(ShowTagManagerConfig);
			dialogService = dependencies.DialogService;
		}

		/// <summary>
		/// Runs on every task-set change. Once no change task remains, the actions that
		/// postOnUiThread queued during it are dispatched; then command availability is
		/// re-evaluated on the dispatcher.
		/// </summary>
		private void TasksStateChanged()
		{
			if (!_tasks.HasChangeTask)
			{
				RunCollectedUiActions();
			}
			NotifyExecutionChangeFlags(DispatcherPriority.Input);
		}

		/// <summary>
		/// Command availability depends on InViewMode, so commands are requeried whenever the
		/// application switches view mode.
		/// </summary>
		private void ApplicationModePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsViewMode")
			{
				NotifyExecutionChangeFlags(DispatcherPriority.Input);
			}
		}

		public quarefen.wordbe.WBEWordDocument MainWordDocument
		{
			get
			{
				return _document;
			}
			set
			{
				// The equality check means assigning the same document again does not register a
				// second listener or spell checker.
				if (_document != value)
				{
					_document = value;
					// A new document gets a Windows spell checker set to the UI culture, but only
					// if the checker initialises, and it uses the current IsSpellcheckEnabled
					// value. Then come a listener for view callbacks, the change-event sink and a
					// fresh bookmarks view model. Assigning null only drops bookmarks; closing
					// happens in CloseDocument and CloseDocumentForReload.
					if (_document != null)
					{
						quarefen.wordbe.SpellChecker spellChecker;
						quarefen.wordbe.WindowsSpellChecker spellChecker2 = quarefen.wordbe.WindowsSpellChecker.create();
						if (spellChecker2.isInitializedOk())
						{
							spellChecker2.setDefaultLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
							spellChecker = spellChecker2;
							_document.setSpellChecker(spellChecker);
							_document.enableSpellChecker(_spellCheckEnabled);
						}
						spellChecker2.Dispose();

						_docListener = new WBEWordDocumentListenerImpl(this);
						_document.setListener(_docListener);
						_document.registerChangeListener(_changeEvents);

						BookmarksViewModel = new BookmarksViewModel(this);
					}
					else
					{
						BookmarksViewModel = null;
					}

					NotifyPropertyChanged(hasDocumentProperty);
				}
			}
		}

		/// <summary>
		/// Static, so answering "don't ask again" in WarningNoTrackChangesForTables silences the
		/// question for every document until the process ends.
		/// </summary>
		private static bool _showWarningNoTrackChangesForTables = true;

		public BookmarksViewModel BookmarksViewModel
		{
			get { return _bookmarksVM; }
			private set
			{
				// The current instance is disposed before the new value is compared, stored and
				// announced.
				_bookmarksVM?.Dispose();
				if (_bookmarksVM != value)
				{
					_bookmarksVM = value;
					NotifyPropertyChanged("BookmarksViewModel");
				}
			}
		}

		public WordDocumentChangeEvents ChangeEvents { get { return _changeEvents; } }

		private bool _restoreWebView;

		private bool _restoreFormattingSymbolsVisible;

		private int themeSidebarSelectedTab = 0;

		#region Themes
		public DocumentThemeViewModel WordDocumentThemeViewModel
		{
			get
			{
				// Built lazily from the document theme on the first read after ReloadTheme clears
				// it; it stays null while there is no document.
				if (_documentThemeViewModel == null && MainWordDocument != null)
				{
					_documentThemeViewModel = new DocumentThemeViewModel(MainWordDocument.getDocumentTheme());
				}
				return _documentThemeViewModel;
			}
			private set
			{
				if (_documentThemeViewModel != value)
				{
					// The old theme object is disposed only when the view model is cleared, or
					// when the replacement wraps a different theme, so handing over to a view
					// model over the same theme keeps that theme alive.
					if (value == null || (_documentThemeViewModel != null && _documentThemeViewModel.Theme != value.Theme))
					{
						_documentThemeViewModel?.DisposeTheme();
					}

					_documentThemeViewModel = value;
					NotifyPropertyChanged("WordDocumentThemeViewModel");
				}
			}
		}

		public TOCPreviewViewModel TOCPreviewModel
		{
			get
			{
				if (_tocPreviewViewModel == null)
				{
					// The margins are set once here, when the preview model is created.
					_tocPreviewViewModel = new TOCPreviewViewModel(this);
					_tocPreviewViewModel.LeftRightMargin = 6;
					_tocPreviewViewModel.TopBottomMargin = 0;
				}
				return _tocPreviewViewModel;
			}
		}

		public WordPageBackgroundViewModel PageBackgroundViewModel
		{
			get
			{
				// Created lazily like the theme view model. The field is assigned before
				// UpdatePageBackgroundFromModel runs, so that method's own reads of this property
				// get the new instance without recursing, and passing false keeps a getter from
				// raising change notifications.
				if (_pageBackgroundViewModel == null && MainWordDocument != null)
				{
					_pageBackgroundViewModel = new WordPageBackgroundViewModel(this);
					UpdatePageBackgroundFromModel(false);
				}

				return _pageBackgroundViewModel;
			}
			private set
			{
				SetProperty(ref _pageBackgroundViewModel, value, "PageBackgroundViewModel");
			}
		}

		public BulletsAndNumberingViewModel BulletsAndNumberingViewModel { get; private set; }

		#endregion

		protected StyleListViewModel _styleListProperties = null;
		protected ThemesViewModel _changeThemeViewModel = null;

		public StyleListViewModel CurrentStyleList
		{
			get
			{
				return _styleListProperties;
			}
			private set
			{
				_styleListProperties = value;
				NotifyPropertyChanged("CurrentStyleList");
			}
		}

		public int ThemeSidebarSelectedTab
		{
			get { return themeSidebarSelectedTab; }
			set { SetProperty(ref themeSidebarSelectedTab, value, "ThemeSidebarSelectedTab"); }
		}

		public ThemesViewModel CurrentChangeThemes
		{
			get
			{
				return _changeThemeViewModel;
			}
			set
			{
				_changeThemeViewModel = value;
				NotifyPropertyChanged("CurrentChangeThemes");
			}
		}

		private ICommand _applyColorSetCommand;
		public ICommand ApplyColorSetCommand
		{
			get
			{
				return _applyColorSetCommand;
			}
			set
			{
				_applyColorSetCommand = value;
				NotifyPropertyChanged("ApplyColorSetCommand");
			}
		}

		private ICommand applyFontSetCommand;
		public ICommand ApplyFontSetCommand
		{
			get
			{
				return applyFontSetCommand;
			}
			set
			{
				applyFontSetCommand = value;
				NotifyPropertyChanged("ApplyFontSetCommand");
			}
		}

		public bool hasDocument
		{
			get { return _document != null; }
		}

		/// <summary>
		/// Mirrors the engine's tracking flag for binding; the setter does not push the value back
		/// to the engine. It is refreshed by Loading_OnSuccess and by UpdateTrackChangesState.
		/// </summary>
		public bool TrackChanges
		{
			get
			{
				return _trackChanges;
			}
			set
			{
				_trackChanges = value;
				NotifyPropertyChanged("TrackChanges");
			}
		}

		public bool ShowTableGridLinesCheck
		{
			get
			{
				if (MainTextViewModel == null)
				{
					return false;
				}

				return this.MainTextViewModel.IsShowingTableGridLines;
			}

			// The value is ignored; setting only tells bindings to re-read the grid-line state
			// from the main view model.
			set
			{
				NotifyPropertyChanged("ShowTableGridLinesCheck");
			}
		}

		public bool RevisionBalloons
		{
			get { return _revisionBalloons; }

			set
			{
				_revisionBalloons = value;
				NotifyPropertyChanged("RevisionBalloons");
			}
		}

		public bool IsSpellcheckEnabled
		{
			get => _spellCheckEnabled;
			// Applies the value to the current document at once; a document set later picks it up
			// in the MainWordDocument setter.
			set
			{
				if (_spellCheckEnabled != value)
				{
					_spellCheckEnabled = value;
					MainWordDocument?.enableSpellChecker(value);
					NotifyPropertyChanged("IsSpellcheckEnabled");
				}
			}
		}

		private ICommand _toggleSpellchecker;
		public ICommand ToggleSpellchecker
		{
			get
			{
				return _toggleSpellchecker ??= new MiraLor.DelegateCommand((param) => { IsSpellcheckEnabled = !IsSpellcheckEnabled; });
			}
		}

		private ICommand _switchSimpleTrackChangesModeCMD;
		public ICommand SwitchSimpleTrackChangesMode
		{
			get
			{
				return _switchSimpleTrackChangesModeCMD ??= new MiraLor.DelegateCommand((param) => { SwitchSimpleTrackChanges(); });
			}
		}

		public quarefen.wordbe.TrackingVisualMode TrackChangesVisualizationMode
		{
			get { return _trackChangesVisualizationMode; }

			set
			{
				if (_trackChangesVisualizationMode != value)
				{
					// CommentsSidebarExpanded is derived from this mode, so its notification is
					// raised here as well.
					_trackChangesVisualizationMode = value;
					NotifyPropertyChanged("TrackChangesVisualizationMode");

					NotifyPropertyChanged("CommentsSidebarExpanded");
					PagesViewModel?.NotifyVisualizationModeSupportsCommentsChanged();
				}
			}
		}

		public bool IsShowingTrackChangesSimpleMarkup
		{
			get { return _simpleMarkup; }

			set
			{
				if (_simpleMarkup != value)
				{
					_simpleMarkup = value;
					NotifyPropertyChanged("IsShowingTrackChangesSimpleMarkup");
					NotifyPropertyChanged("CommentsSidebarExpanded"); 
					PagesViewModel?.NotifyVisualizationModeSupportsCommentsChanged();
				}
			}
		}

		public ICommand ShowTagManagerConfigCommand { get; }

		/// <summary>
		/// Toggles between two modes: with simple markup shown in final mode it returns to
		/// entire_text, and in every other case it switches to final.
		/// </summary>
		protected virtual void SwitchSimpleTrackChanges()
		{

			if (IsShowingTrackChangesSimpleMarkup
				&& TrackChangesVisualizationMode == quarefen.wordbe.TrackingVisualMode.final)
			{
				MainTextViewModel.DocumentEditorCommands.SetVisualizationMode(quarefen.wordbe.TrackingVisualMode.entire_text, true);
			}
			else
			{
				MainTextViewModel.DocumentEditorCommands.SetVisualizationMode(quarefen.wordbe.TrackingVisualMode.final, true);
			}


		}

		/// <summary>
		/// Switches only when the current main view differs from the requested one, because
		/// SwitchPageWebView simply flips whichever view is active; asking for the view already
		/// shown does nothing.
		/// </summary>
		public void SwitchToView(EView view)
		{
			if (PagesViewModel != null && view == EView.Web)
				SwitchPageWebView();
			if (MainTextWebViewModel != null && view == EView.Page)
				SwitchPageWebView();
		}

		/// <summary>
		/// Read by LoadView after New or OpenAsync; it defaults to Page, the first member of EView.
		/// </summary>
		protected EView LoadIntoView { get; set; }

		public bool IsPasteFormatMouseCursorChecked
		{
			get
			{
				// Checked means the current mouse command is a format-paste command. Unchecking
				// ends that command; setting true only raises the notification.
				return (MouseSelectionCommand is PasteFormatMouseSelectionCommand);
			}

			set
			{
				if (!value)
				{
					MouseSelectionCommand?.EndCommand();
				}
				NotifyPropertyChanged("IsPasteFormatMouseCursorChecked");
			}
		}

		public bool IsHighlightTextCommandChecked
		{
			get
			{
				return (MouseSelectionCommand is TextHighlightMouseSelectionCommand);
			}

			set
			{
				NotifyPropertyChanged("IsHighlightTextCommandChecked");
			}
		}

		public MouseSelectionCommand MouseSelectionCommand
		{
			get
			{
				return _mouseSelectionCommand;
			}
			set
			{
				// Both checked properties are derived from the type of this command, so both are
				// re-announced on every assignment.
				_mouseSelectionCommand = value;
				NotifyPropertyChanged("IsPasteFormatMouseCursorChecked");
				NotifyPropertyChanged("IsHighlightTextCommandChecked");
			}
		}

		private List<quarefen.wordbe.AvailablePasteType> getAvailablePasteTypes()
		{
			List<quarefen.wordbe.AvailablePasteType> availablePasteTypes;
			// Returns an empty list while any task is active, so the engine model is not queried
			// mid-operation. Otherwise it asks the active view's model, passing a clipboard
			// wrapper that is disposed straight after the call.
			if (!_tasks.HasActiveTask)
			{
				using (WindowsClipboard clipboard = new WindowsClipboard())
					availablePasteTypes = new List<quarefen.wordbe.AvailablePasteType>(ActiveViewModel.Model.getAvailablePasteTypes(clipboard));
			}
			else
				return new List<quarefen.wordbe.AvailablePasteType>();
			return availablePasteTypes;
		}

		public bool HasAvailablePasteTypes()
		{
			return getAvailablePasteTypes().Count > 0;
		}

		/// <summary>
		/// This overload and the two below scan the same fresh list and differ only in which kind
		/// of paste type they match.
		/// </summary>
		public bool PasteTypeAvailable(quarefen.wordbe.PasteFormatType pasteFormatType)
		{
			foreach (quarefen.wordbe.AvailablePasteType availablePasteType in getAvailablePasteTypes())
			{
				if (availablePasteType.isFormatType(pasteFormatType))
				{
					return true;
				}
			}

			return false;
		}

		public bool PasteTypeAvailable(quarefen.wordbe.PasteListType pasteListType)
		{
			foreach (quarefen.wordbe.AvailablePasteType availablePasteType in getAvailablePasteTypes())
			{
				if (availablePasteType.isListType(pasteListType))
				{
					return true;
				}
			}

			return false;
		}

		public bool PasteTypeAvailable(quarefen.wordbe.PasteTableType pasteTableType)
		{
			foreach (quarefen.wordbe.AvailablePasteType availablePasteType in getAvailablePasteTypes())
			{
				if (availablePasteType.isTableType(pasteTableType))
				{
					return true;
				}
			}

			return false;
		}

		private List<string> getAvailableClipboardMimeTypes()
		{
			List<string> availableClipboardMimeTypes;
			// Same guard as getAvailablePasteTypes: an empty list while any task runs, so
			// HasAvailableClipboardMimeTypes and PasteClipboardMimeTypeAvailable both report false
			// at that time.
			if (!_tasks.HasActiveTask)
			{
				using (WindowsClipboard clipboard = new WindowsClipboard())
					availableClipboardMimeTypes = new List<string>(ActiveViewModel.Model.getAvailableClipboardMimeTypes(clipboard));
			}
			else
				return new List<string>();
			return availableClipboardMimeTypes;
		}

		public bool HasAvailableClipboardMimeTypes()
		{
			return getAvailableClipboardMimeTypes().Count > 0;
		}

		public bool PasteClipboardMimeTypeAvailable(string mimeType)
		{
			List<string> availableClipboardMimeTypes = getAvailableClipboardMimeTypes();
			return availableClipboardMimeTypes.Contains(mimeType);
		}


		/// <summary>
		/// Copies formatting from the selection, graphic or text, as a read task, then arms the
		/// format-paste mouse command. The string KeepFormatPaste closes the context popup and arms
		/// multi mode, but only if something was actually copied. A non-string parameter arms
		/// single-use mode, and any other string arms nothing.
		/// </summary>
		public async void FormatPainterCopy(object parameter)
		{
			await callAsyncTask(() =>
			{
				if (ActiveViewModel.IsGraphicSelected())
				{
					MainWordDocument.GraphicFormatPainter_CopyFormat(ActiveViewModel.Model);
				}
				else
				{
					MainWordDocument.TextFormatPainter_CopyFormat(ActiveViewModel.Model);
				}
			}, CommandTypeFlags.ReadCommand, "CopyFormattingsAsynTask");
			if (parameter is string)
			{
				if ((parameter as string) == "KeepFormatPaste")
				{
					MiraLor.ContextPopupService.HidePopup();
					SetFormatPainterMouseCommand(FormatPainterCanPaste(), async arg => await FormatPainterPaste(arg as quarefen.wordbe.Cursor));
				}
			}
			else
			{
				SetFormatPainterMouseCommand(false, async arg => await FormatPainterPaste(arg as quarefen.wordbe.Cursor));
			}
		}

		public bool FormatPainterCanPaste()
		{
			// Dereferences _document, so it needs a loaded document.
			return _document.HasTextFormatPainterProperties() || _document.HasGraphicFormatPainterProperties();
		}

		private bool EditCommand_CanExecute()
		{
			return ActiveViewModel.DocumentViewModel.EditFunctionsEnabled && !ActiveViewModel.InPrintPreviewMode;
		}

		/// <summary>
		/// Graphic formatting is pasted directly when the active model is a pages presentation and
		/// the cursor hit a graphic (its hit id is not INVALID_OBJECT_ID). Otherwise text
		/// formatting is pasted as a change task on the editing model, which is read into a local
		/// before the task is queued.
		/// </summary>
		public async Task FormatPainterPaste(quarefen.wordbe.Cursor cursor)
		{
			if (EditCommand_CanExecute())
			{
				var pagesPresentation = ActiveViewModel.Model as quarefen.wordbe.WBEPagesPresentation;

				if (pagesPresentation != null && MainWordDocument.HasGraphicFormatPainterProperties() && cursor != null && cursor.getHitGraphicId() != quarefen.wordbe.WordBEDotNet.INVALID_OBJECT_ID)
				{
					MainWordDocument.GraphicFormatPainter_PasteFormat(cursor.getPageIdx(), cursor.getHitGraphicId(), cursor.getHitGraphicTextPos(), cursor.getHitGraphicArea(), pagesPresentation);
				}
				else if (MainWordDocument.HasTextFormatPainterProperties())
				{
					if (ActiveEditingViewModel?.Model != null)
					{
						var model = ActiveEditingViewModel.Model;
						await callAsyncTask(() => { MainWordDocument.TextFormatPainter_PasteFormat(model); }, CommandTypeFlags.ChangeCommand, "PasteFormattingsAsynTask");
					}
				}
			}
		}

		public void SetFormatPainterMouseCommand(bool isMultiMode, Action<object> startCommand)
		{
			// End clears MouseSelectionCommand through EndMouseSelectionCommand; the registration
			// below also ends the command at the next text change in the active view.
			MouseSelectionCommand = new PasteFormatMouseSelectionCommand(MainWordDocument)
			{
				Execute = startCommand,
				End = arg => EndMouseSelectionCommand(),
				IsMultiMouseCommandMode = isMultiMode,
			};
			RegisterToEndCommandOnTextChange();
		}

		public void SetTextHighlightMouseSelectionCommand(Action<object> startCommand, object parameter)
		{
			MouseSelectionCommand = new TextHighlightMouseSelectionCommand
			{
				Execute = startCommand,
				Parameter = parameter,
				End = arg => EndMouseSelectionCommand(),
				IsMultiMouseCommandMode = true,
			};
			RegisterToEndCommandOnTextChange();
		}

		private void RegisterToEndCommandOnTextChange()
		{
			// This event handler is detached upon itself after being called
			void endCommand()
			{
				// A single text change is enough: for example, typing right after arming the
				// format painter ends it.
				ActiveViewModel.TextDocumentChangeEvents.TextChanged -= endCommand;
				MouseSelectionCommand?.EndCommand();
			}

			ActiveViewModel.TextDocumentChangeEvents.TextChanged += endCommand;
		}

		public void EndMouseSelectionCommand()
		{
			// Does nothing when no command is armed; otherwise it clears the command, which also
			// updates both checked properties, and restores the view's cursor.
			if (MouseSelectionCommand != null)
			{
				MouseSelectionCommand = null;
				RestoreMouseCursor();
			}
		}

		private void RestoreMouseCursor()
		{
			ActiveViewModel?.RefreshMouseCursor();
		}

		public void SetHighlight(object colorArg, bool dropdownCommand)
		{
			// Pressing the plain highlight button while highlight mode is armed turns the mode
			// off; the dropdown always applies the chosen colour. The colour is stored as the last
			// highlight before it is applied.
			if (IsHighlightTextCommandChecked && !dropdownCommand)
			{
				this.MouseSelectionCommand.EndCommand();
				return;
			}
			else if (ActiveEditingViewModel?.CurrentFontProperties != null)
			{
				ActiveEditingViewModel.CurrentFontProperties.HighlightColor.LastHighlight = ColorPropertyViewModel.MediaColorFromWebName(colorArg?.ToString());
			}

			// A non-empty selection is highlighted at once and leaves no mouse command. With no
			// selection, a multi-mode mouse command is armed that applies the same colour to each
			// later selection.
			if (ApplyHighlight(colorArg))
			{
				MouseSelectionCommand = null;
			}
			else
			{
				SetTextHighlightMouseSelectionCommand(arg => ApplyHighlight(arg), colorArg);
			}
		}

		private bool ApplyHighlight(object colorArg)
		{
			var selection = ActiveEditingViewModel?.Model?.getSelection();

			// A valid selection that is not empty is required; a caret alone returns false, which
			// is what makes SetHighlight arm the mouse command.
			if (selection?.isValid() == true && selection?.isEmpty() == false)
			{
				ActiveEditingViewModel.CurrentFontProperties.SetHighlight(colorArg);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns whether an untracked table operation may proceed. With tracking off it returns
		/// true without asking. YesButAskAgain returns true and keeps asking. NoAndDontAsk returns
		/// false once and then clears the static flag, so every later call returns true without a
		/// dialog.
		/// </summary>
		public bool WarningNoTrackChangesForTables()
		{
			if (!_showWarningNoTrackChangesForTables)
			{
				return true;
			}

			if (TrackChanges)
			{
				MiraLor.MSMessageBoxDontAskAgainResult result = MiraLor.MSMessageBoxDontAskAgain.Show(LocalizersRegistry.Localize("Label_UntrackedOperationDialogMessage"), LocalizersRegistry.Localize("Label_UntrackedOperationDialogTitle"));

				if (result == MiraLor.MSMessageBoxDontAskAgainResult.YesAndDontAsk || result == MiraLor.MSMessageBoxDontAskAgainResult.NoAndDontAsk)
				{
					_showWarningNoTrackChangesForTables = false;
				}

				if (result == MiraLor.MSMessageBoxDontAskAgainResult.YesAndDontAsk || result == MiraLor.MSMessageBoxDontAskAgainResult.YesButAskAgain)
				{
					return true;
				}

				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Entering preview stops any sub-document edit. If the document was not already in preview
		/// and the web view was showing, it switches to the page view and records that. Formatting
		/// symbols are remembered, hidden and given a print or export watermark. Leaving preview
		/// reverses the switch and the symbols.
		/// </summary>
		public void SetPrintPreviewMode(bool printPreview, bool forPrint)
		{
			if (printPreview)
			{
				MainTextViewModel.StopEditSubDocument(true);
				if (!MainTextViewModel.InPrintPreviewMode)
				{
					_restoreWebView = false;
					if (PagesViewModel == null)
					{
						_restoreWebView = true;
						SwitchPageWebView();
					}
				}

				_restoreFormattingSymbolsVisible = _wordMainTextViewModel.Model.isShowingFormatingSymbols();
				_wordMainTextViewModel.Model.showFormatingSymbols(false);
				MainTextViewModel.WatermarkText = LocalizersRegistry.Localize(forPrint ? "PrintWatermark" : "ExportToPdfWatermark");
			}
			else
			{
				if (_restoreWebView)
				{
					_restoreWebView = false;
					SwitchPageWebView();
				}

				_wordMainTextViewModel.Model.showFormatingSymbols(_restoreFormattingSymbolsVisible);
			}

			if (PagesViewModel != null)
			{
				// Traced: print preview passes (false, false); export preview passes (true, true);
				// leaving preview passes (true, false).
				PagesViewModel.showPageBackground(printPreview ? (!forPrint) : true, printPreview && !forPrint);
			}
			MainTextViewModel.InPrintPreviewMode = printPreview;

			_printPreviewMode = printPreview;
			NotifyExecutionChangeFlags(DispatcherPriority.Input);
		}

		public bool HasComments()
		{
			return _document.hasComments();
		}

		/// <summary>
		/// Posts rather than runs, so engine callbacks and task handlers can call it from any
		/// thread; the refresh happens when the dispatcher reaches the given priority.
		/// </summary>
		public void NotifyExecutionChangeFlags(DispatcherPriority priority = DispatcherPriority.Input)
		{
			_dispatcher.BeginInvoke(NotifyExecutionChangeFlagsImpl, priority);
		}

		private void NotifyExecutionChangeFlagsImpl()
		{
			// ActiveEditingViewModel is recomputed first, because the properties announced next
			// depend on the same task state. Then WPF's CommandManager is told to requery every
			// CanExecute.
			UpdateEditingViewModel();
			NotifyPropertyChanged("EditFunctionsEnabled");
			NotifyPropertyChanged("HasOperationWithProgress");
			NotifyPropertyChanged("CurrentOperation");
			NotifyPropertyChanged("PrintPreviewEditFunctionsEnabled");
			NotifyPropertyChanged("CanExecuteAnyCommand");
			System.Windows.Input.CommandManager.InvalidateRequerySuggested();
		}

		public bool PrintPreviewEditFunctionsEnabled
		{
			get
			{
				return CanExecuteCommandWithFlags(CommandTypeFlags.CanExecuteInPrintPreview);
			}
		}

		public bool CanExecuteAnyCommand
		{
			get
			{
				return CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand);
			}
		}

		protected override void EndSave()
		{
			base.EndSave();
			NotifyExecutionChangeFlags(DispatcherPriority.Input);
		}

		private bool NeedToWaitDriveSyncing()
		{
			// Waiting for drive sync applies only when collaboration is supported.
			return (collaborationManager?.CollaborationSupported ?? false) && Syncing;
		}

		/// <summary>
		/// Checks run in order. Any change task blocks everything. In print preview, only flags
		/// containing CanExecuteInPrintPreview pass. While loading or drive-syncing, only flags
		/// containing CanExecuteWhenLoading pass. Any flags containing ReadCommand then pass. All
		/// others also need no read task and the app out of view mode. A flag counts as present
		/// when masking yields something other than ChangeCommand.
		/// </summary>
		public bool CanExecuteCommandWithFlags(CommandTypeFlags flags)
		{
			if (_tasks.HasChangeTask)
			{
				return false;
			}

			if (_printPreviewMode && ((flags & CommandTypeFlags.CanExecuteInPrintPreview) != CommandTypeFlags.ChangeCommand) == false)
			{
				return false;
			}

			if (_tasks.HasLoadTask || NeedToWaitDriveSyncing())
			{
				if ((flags & CommandTypeFlags.CanExecuteWhenLoading) == CommandTypeFlags.ChangeCommand)
				{
					return false;
				}
			}

			if ((flags & CommandTypeFlags.ReadCommand) != CommandTypeFlags.ChangeCommand)
			{
				return true;
			}

			// Example: ChangeCommand alone, outside preview with nothing loading, passes only if
			// no read task runs and view mode is off.
			return !_tasks.HasReadTask && !InViewMode;
		}

		public bool InViewMode { get { return MiraLor.MSConnect.MSConnect.Instance.ApplicationMode.IsViewMode; } }

		public bool EditFunctionsEnabled
		{
			get
			{
				return CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand);
			}
		}

		public quarefen.wordbe.WBETableStyles DocumentTableStyles
		{
			get { return _document.getTableStyles(); }
		}

		public WordApp.utils.AsyncTask CurrentOperation
		{
			get
			{
				return _tasks.ActiveTask;
			}
		}

		private void UpdateEditingViewModel()
		{
			// During a change task the editing view model is cleared, so editing bindings detach
			// until the task ends and the next refresh restores the active view.
			if (_tasks.HasChangeTask)
			{
				ActiveEditingViewModel = null;
			}
			else
			{
				ActiveEditingViewModel = ActiveViewModel;
			}
		}

		public bool HasOperationWithProgress
		{
			get
			{
				return _tasks.ActiveTask != null && _tasks.ActiveTask.hasProgress;
			}
		}

		public WordBasePresenterViewModel ActiveViewModel
		{
			get
			{
				return _activeViewVM;
			}
			set
			{
				if (_activeViewVM != value)
				{
					// Each newly active view gets the stored table grid-line setting applied
					// through InitGridlines.
					_activeViewVM = value;
					NotifyPropertyChanged("ActiveViewModel");
					InitGridlines(value);
				}
			}
		}

		public FindReplaceDialogApp FindReplace
		{
			get
			{
				// Created on first use; CloseDocument drops it so the next document gets a fresh
				// one.
				if (_findReplace == null)
				{
					_findReplace = new FindReplaceDialogApp(this);
				}

				return _findReplace;
			}
		}

		public WordBasePresenterViewModel ActiveEditingViewModel
		{
			get
			{
				return _activeEditingVM;
			}
			set
			{
				if (_activeEditingVM != value)
				{
					// A non-null value is accepted only while EditFunctionsEnabled is true;
					// otherwise the assignment is ignored until a later UpdateEditingViewModel
					// call sets it again. Null is always accepted.
					if (EditFunctionsEnabled || value == null)
					{
						_activeEditingVM = value;
						NotifyPropertyChanged("ActiveEditingViewModel");
					}
				}
			}
		}

		public WordBasePresenterViewModel MainTextViewModel
		{
			get
			{
				return _wordMainTextViewModel;
			}
			set
			{
				// PagesViewModel, MainTextWebViewModel and CommentsSidebarExpanded are all
				// computed from this field, so each is re-announced on every assignment.
				_wordMainTextViewModel = value;
				NotifyPropertyChanged(mainTextViewModelProperty);
				NotifyPropertyChanged(PagesViewModelProperty);
				NotifyPropertyChanged(mainTextWebViewModelProperty);
				NotifyPropertyChanged("CommentsSidebarExpanded");
			}
		}

		public WordBasePresenterViewModel SubTextViewModel
		{
			get
			{
				return _wordSubTextViewModel;
			}
			set
			{
				_wordSubTextViewModel = value;
				NotifyPropertyChanged("SubTextViewModel");
			}
		}

		public WordPagesViewModel PagesViewModel
		{
			get
			{
				// Null while the web view is the main view; MainTextWebViewModel below is null in
				// the opposite case.
				return _wordMainTextViewModel as WordPagesViewModel;
			}
		}

		public WordWebViewModel MainTextWebViewModel
		{
			get
			{
				return _wordMainTextViewModel as WordWebViewModel;
			}
		}

		public bool CanSwitchPageWebView()
		{
			// Not allowed while a sub-document such as a header is being edited; otherwise the
			// LoadingCommand flags decide.
			return SubTextViewModel == null && CanExecuteCommandWithFlags(CommandTypeFlags.LoadingCommand);
		}

		public void SwitchPageWebView()
		{
			if (PagesViewModel == null)
			{
				loadPageView();
			}
			else
			{
				loadWebView();
			}
		}

		public ICommand SetVisibleRuler
		{
			get
			{
				// A new command object is created on every read; it flips VisibleRuler, which
				// persists the value.
				return new MiraLor.DelegateCommand(param =>
				{
					VisibleRuler = !VisibleRuler;
				});
			}
		}

		public bool VisibleRuler
		{
			get
			{
				if (!_visibleRuler.HasValue)
				{
					_visibleRuler = applicationSettingsRepository.Read<IApplicationSettings>().ShowRuler;
				}

				return _visibleRuler.Value;
			}

			set
			{
				// The setting is written only when the value changes, and inside the atomic update
				// only when the stored value differs, so repeated toggles that end on the same
				// value do not rewrite it.
				if (!_visibleRuler.HasValue || _visibleRuler.Value != value)
				{
					_visibleRuler = value;
					NotifyPropertyChanged("VisibleRuler");
					NotifyPropertyChanged("RulerVisibility");

					applicationSettingsRepository.ReadWriteAtomic((settings) =>
					{
						if (settings.ShowRuler != _visibleRuler.Value)
						{
							settings.ShowRuler = _visibleRuler.Value;
						}
					});
				}
			}
		}

		public Visibility RulerVisibility
		{
			get
			{
				if (!VisibleRuler)
				{
					return Visibility.Collapsed;
				}
				else
				{
					return Visibility.Visible;
				}
			}
		}

		public override string CurrentAuthor
		{
			get
			{
				// Null when there is no document; the setter is likewise skipped without one.
				return _document?.getCurrentAuthorName();
			}
			set
			{
				_document?.setAuthorName(value);
			}
		}

		public override List<string> DocumentAuthors
		{
			get
			{
				// Unlike CurrentAuthor, both accessors dereference the document directly.
				return new List<string>(_document.getDocumentCreators());
			}
			set
			{
				_document.setDocumentCreators(new quarefen.wordbe.String16Vector(value));
			}
		}

		public override bool SupportsExportToHtml { get { return true; } }

		protected override string NewFileFormat => "New Document {0}.docx";

		/// <summary>
		/// Passed by the two-argument OpenAsync as the collaboration model version for normal
		/// opens.
		/// </summary>
		protected override int MaxCollabModelVersion => 1;
		public Task CurrentPrintTask { get; internal set; }

		/// <summary>
		/// Creates an empty document from the defaults file and the current input language, builds
		/// the view chosen by LoadIntoView, and sets shapes and autocorrect on that view. It
		/// returns an already completed task because nothing runs in the background.
		/// </summary>
		protected override Task New(string tempFolder)
		{
			MainWordDocument = quarefen.wordbe.WBEWordDocumentFactory.newDocument(tempFolder, App.Current.WordDocumentDefaultsPath, WordWindow.CurrentInputLanguageCode);
			LoadView();
			GenerateAutoShapes();
			InitAutoCorrectRules();
			var completionSource = new TaskCompletionSource<bool>();
			completionSource.SetResult(true);
			return completionSource.Task;
		}

		protected override void Close()
		{
			// While tasks are active, the close is deferred: closeIfNoActiveTask is attached to
			// TasksChanged and every task is asked to cancel, so CloseDocument runs once the last
			// task leaves. Otherwise the document closes at once.
			if (_tasks.HasActiveTask)
			{
				_tasks.TasksChanged += closeIfNoActiveTask;
				_tasks.CancelAll();
			}
			else
			{
				CloseDocument();
			}
		}

		/// <summary>
		/// Builds an open-dialog filter, for example "All Documents|*.docx;*.doc" for those two
		/// extensions. The name is the part of the localized string before the first '|', and the
		/// English default is kept if that lookup throws.
		/// </summary>
		private string GetAllDocumentsFilter()
		{
			string allDocumentFilterName = "All Documents";
			try
			{
				allDocumentFilterName = LocalizersRegistry.Localize("OpenFileDialogFilterAllDocuments").Split('|')[0];
			}
			catch (Exception)
			{
			}

			IEnumerable<string> allExtensions = DocumentsSupportedExtensions.AllSupportedExtensions.Select((extension) => { return "*" + extension; });
			string filterExtensions = string.Join(";", allExtensions);
			return allDocumentFilterName + "|" + filterExtensions;
		}

		protected override Task<string> OpenAsync(string filepath, string tempDir)
		{
			return OpenAsync(filepath, tempDir, MaxCollabModelVersion);
		}
		/// <summary>
		/// Detects the format first, then picks a text encoding if needed, then records the
		/// reported extension. It starts the engine load with a listener and a load task, builds
		/// the view at once, and returns a task that Loading_OnSuccess, OnFail or OnCancel
		/// completes later.
		/// </summary>
		protected override Task<string> OpenAsync(String filepath, String tempDir, int collabModelVersion)
		{
			try
			{
				quarefen.wordbe.Format fileFormat = quarefen.wordbe.WBEWordDocumentFactory.recognizeFileFormat(filepath);

				// These two results become WbeErrorException, which the catch below turns into a
				// faulted task.
				if (fileFormat == (quarefen.wordbe.Format.UNSUPPORTED))
				{
					throw new WbeErrorException(quarefen.wordbe.WBEDocumentError.other);
				}
				else if (fileFormat == (quarefen.wordbe.Format.ACCESS_DENIED))
				{
					throw new WbeErrorException(quarefen.wordbe.WBEDocumentError.accessDenied);
				}

				String selectedEncoding = "";
				_charsetConverter = null;
				// Plain and unrecognised files are treated as text. A file above fileSizeLimit
				// fails before any charset detection runs.
				if (fileFormat == quarefen.wordbe.Format.PLAIN_TEXT ||
					 fileFormat == (quarefen.wordbe.Format.UNKNOWN))
				{
					if (new FileInfo(filepath).Length > fileSizeLimit)
					{
						throw new Exception(LocalizersRegistry.Localize(fileSizeLimitMessage));
					}
					_charsetConverter = new WindowsCharsetConverter();
					quarefen.wordbe.CharsetRecognizer.CharsetInfo charsetInfo = quarefen.wordbe.WBEWordDocumentFactory.recognizeTxtCharsetInfo(filepath);
					// Only a detection confidence of exactly 100 or more skips the encoding
					// dialog. Cancelling the dialog returns a canceled task before any document
					// object is created.
					if (charsetInfo._confidence < 100)
					{
						selectedEncoding = GetEncodingForFile(filepath, charsetInfo._canonicalName);
						if (string.IsNullOrEmpty(selectedEncoding))
						{
							var completionSourceCancel = new TaskCompletionSource<String>();
							completionSourceCancel.SetCanceled();
							return completionSourceCancel.Task;
						}
					}
					else
					{
						selectedEncoding = charsetInfo._canonicalName;
					}
					// Forcing PLAIN_TEXT makes an UNKNOWN file load as text in the chosen
					// encoding.
					fileFormat = quarefen.wordbe.Format.PLAIN_TEXT;
				}

				// Refined by the path's extension, compared lower-cased. For example, a
				// DOCX-format file named report.DOTM reports ".dotm", while a DOC-format file with
				// that name keeps ".doc". Formats with no mapping report an empty string.
				_realFileFormat = getExtensionByFileType(fileFormat);
				if (fileFormat == quarefen.wordbe.Format.DOCX && Path.GetExtension(filepath).ToLower().Equals(".dotx"))
				{
					_realFileFormat = ".dotx";
				}
				else if (fileFormat == quarefen.wordbe.Format.DOCX && Path.GetExtension(filepath).ToLower().Equals(".docm"))
				{
					_realFileFormat = ".docm";
				}
				else if (fileFormat == quarefen.wordbe.Format.DOCX && Path.GetExtension(filepath).ToLower().Equals(".dotm"))
				{
					_realFileFormat = ".dotm";
				}
				else if (fileFormat == quarefen.wordbe.Format.DOC && Path.GetExtension(filepath).ToLower().Equals(".dot"))
				{
					_realFileFormat = ".dot";
				}
				else if (fileFormat == quarefen.wordbe.Format.ODT && Path.GetExtension(filepath).ToLower().Equals(".ott"))
				{
					_realFileFormat = ".ott";
				}

				AsyncTask task = new AsyncTask(LocalizersRegistry.Localize("OpenFileStatusText"), this.Title, true);
				// The listener gets this view model, so load progress can refresh the style list
				// and a password prompt can set HasProtection.
				WBEDocumentLoaderListenerImpl listener = new WBEDocumentLoaderListenerImpl(task, base.CurrentFile.FileName, this, false);
				_taskListener = listener;
				task.OnSuccess += Loading_OnSuccess;
				task.OnFail += Loading_OnFail;
				task.OnCancel += Loading_OnCancel;
				// Registering the load task makes CanExecuteCommandWithFlags block commands that
				// lack CanExecuteWhenLoading until the load ends.
				_tasks.SetLoadTask(task);

				_taskCompletionSource = new TaskCompletionSource<String>();

				// The document object is returned at once and finishes loading through the
				// listener. Cancel is bound to this local, so it targets this document even if
				// MainWordDocument changes later.
				MainWordDocument = quarefen.wordbe.WBEWordDocumentFactory.loadDocumentAsync(filepath, fileFormat, selectedEncoding, tempDir, listener, (quarefen.wordbe.CollabModelVersions)collabModelVersion, App.Current.WordDocumentDefaultsPath, _charsetConverter);
				var loadingDoc = MainWordDocument;

				task.setCancelable(() => { loadingDoc.cancelLoading(); });

				// The view is built over the still-loading document, so the window can show it
				// while loading continues.
				LoadView();
				return _taskCompletionSource.Task;
			}
			catch (Exception ex)
			{
				// Anything thrown before the load starts, such as an unsupported format, a denied
				// file, the size limit or an I/O error, comes back as a faulted task rather than
				// an exception.
				TaskCompletionSource<String> completionSource = new TaskCompletionSource<String>();
				completionSource.SetException(ex);
				return completionSource.Task;
			}
		}

		private void ClearLoading()
		{
			_taskListener = null;
			_taskCompletionSource = null;
		}

		private void Loading_OnCancel()
		{
			// Cancel and fail both reset protection and call Close, which itself waits for any
			// remaining tasks before closing the document.
			_taskCompletionSource?.SetCanceled();
			base.HasProtection = false;
			ClearLoading();
			Close();
		}

		private void Loading_OnFail(Exception ex)
		{
			_taskCompletionSource?.SetException(ex);
			base.HasProtection = false;
			ClearLoading();
			Close();
		}

		/// <summary>
		/// The result is set first, then the state is pulled from the loaded document: protection,
		/// tracking, visualization mode and simple markup (always false in the web view). After
		/// that come autocorrect, styles, shapes and opening the comments sidebar.
		/// </summary>
		private void Loading_OnSuccess()
		{
			_taskCompletionSource?.SetResult(_realFileFormat);
			base.HasProtection = _document.hasProtection();
			TrackChanges = _document.trackingEnabled();
			TrackChangesVisualizationMode = _document.getVisualizationMode().trackingVisualMode;
			IsShowingTrackChangesSimpleMarkup = PagesViewModel?.isShowingTrackChangesSimpleMarkup() ?? false;
			InitAutoCorrectRules();
			ClearLoading();
			UpdateStylesList();
			GenerateAutoShapes();
			OpenCommentsSidebarIfThereAreCommentsInDocument();
		}

		/// <summary>
		/// RecoverAsync does not call LoadView, so the page view is built here before
		/// Loading_OnSuccess reads MainTextViewModel and PagesViewModel.
		/// </summary>
		private void Recover_OnSuccess()
		{
			loadPageView();
			Loading_OnSuccess();
		}

		/// <summary>
		/// Works like OpenAsync, but the listener has no view model: progress does not refresh
		/// styles and a password prompt does not set HasProtection. An "other" error fails the task
		/// with NoMessageException. The progress title is the path itself.
		/// </summary>
		protected override Task RecoverAsync(string filepath, string tempDir)
		{
			AsyncTask task = new AsyncTask(LocalizersRegistry.Localize("OpenFileStatusText"), filepath, true);
			WBEDocumentLoaderListenerImpl listener = new WBEDocumentLoaderListenerImpl(task, base.CurrentFile.FileName, null, true);
			_taskListener = listener;
			task.OnSuccess += Recover_OnSuccess;
			task.OnFail += Loading_OnFail;
			task.OnCancel += Loading_OnCancel;
			_tasks.SetLoadTask(task);
			_taskCompletionSource = new TaskCompletionSource<String>();

			MainWordDocument = quarefen.wordbe.WBEWordDocumentFactory.recoverDocumentAsync(filepath, tempDir, listener);
			var loadingDoc = MainWordDocument;

			task.setCancelable(() => { loadingDoc.cancelLoading(); });

			return _taskCompletionSource.Task;
		}

		/// <summary>
		/// Runs on the dispatcher from the reload listener's willChangeDocument. The view
		/// references are cleared before the presentations close, and the old document object is
		/// returned so ReloadFile can assign it again. That reassignment after null re-registers
		/// the listeners, spell checker and bookmarks.
		/// </summary>
		private quarefen.wordbe.WBEWordDocument CloseDocumentForReload()
		{
			var mainView = MainTextViewModel;
			MainTextViewModel = null;
			BookmarksViewModel = null;
			ActiveViewModel = MainTextViewModel;
			ActiveEditingViewModel = MainTextViewModel;
			if (mainView != null)
			{
				mainView.willCloseDocument();

				_document.closeWebPresentation();
				_document.closePagesPresentation();

				mainView.closeDocument();
			}

			var oldDoc = MainWordDocument;
			MainWordDocument = null;
			return oldDoc;
		}

		/// <summary>
		/// Reloads in place from filepath. The reload listener scales progress to 90%, tears down
		/// the views just before the engine changes the document, and completes tcs. After that,
		/// the same kind of view is rebuilt and its saved state restored. The outcome then reaches
		/// Loading_On* through the task.
		/// </summary>
		public override async Task ReloadFile(string filepath)
		{
			var task = new AsyncTask(LocalizersRegistry.Localize("ReloadFileStatusText"), filepath, true);
			var tcs = new TaskCompletionSource<bool>();
			var tcsTask = tcs.Task;
			var reloadListener = new WBEDocumentReloadListenerImpl(task, tcs, this);
			_taskListener = reloadListener;
			task.OnSuccess += Loading_OnSuccess;
			task.OnFail += Loading_OnFail;
			task.OnCancel += Loading_OnCancel;
			_tasks.SetLoadTask(task);
			_taskCompletionSource = new TaskCompletionSource<String>();

			// Captured before the reload starts, because willChangeDocument clears
			// ActiveViewModel.
			var viewState = ActiveViewModel.SaveState();

			try
			{
				MainWordDocument.reloadFromFileAsync(filepath, reloadListener);
				await tcsTask;

				MainWordDocument = reloadListener._wbeDocument;
				if (viewState._inPageView)
				{
					loadPageView();
				}
				else
				{
					loadWebView();
				}

				// Logic to execute after MainTextViewModel was properly initialized with a newly created PendingView
				await _dispatcher.BeginInvoke(() => { }, DispatcherPriority.Loaded).Task;
				await ActiveViewModel.LoadFromStateAsync(viewState);

				task.Succeeded();
			}
			catch (OperationCanceledException)
			{
				task.Canceled();
			}
			catch (Exception ex)
			{
				task.Failed(ex);
			}
		}

		/// <summary>
		/// Saves a copy to a temp file and returns it. Only ".docx" content is validated with the
		/// Open XML SDK; each error is logged and sent as telemetry. If there was any error, the
		/// package is cloned into a second temp file, which is returned, and the first is deleted
		/// in the background. Exceptions during validation are logged and the first file is
		/// returned.
		/// </summary>
		public override async Task<FileInfo> SaveCopyForTranslation(Func<FileInfo> createTempFileFn)
		{
			var fileInfo = createTempFileFn.Invoke();
			await base.SaveCopy(fileInfo.FullName);

			if (RealContentType != ".docx")
			{
				return fileInfo;
			}

			try
			{
				var document = WordprocessingDocument.Open(fileInfo.FullName, true);

				var validator = new OpenXmlValidator();
				var errors = validator.Validate(document);
				var errorNr = 0;
				foreach (var error in errors)
				{
					++errorNr;
					Log.WriteError("Validate", "Error " + errorNr);
					Log.WriteError("Validate", "Description: " + error.Description);
					Log.WriteError("Validate", "ErrorType: " + error.ErrorType);
					Log.WriteError("Validate", "Node: " + error.Node);
					Log.WriteError("Validate", "Path: " + error.Path?.XPath);
					Log.WriteError("Validate", "Part: " + error.Part?.Uri);

					var parameters = new Dictionary<string, object>()
					{
						{ "ErrorType", error.ErrorType.ToString() },
						{ "Node", error.Node?.ToString() ?? "" },
						{ "Path", error.Path?.XPath?.ToString() ?? "" },
						{ "Part", error.Part?.Uri?.ToString() ?? "" }
					};
					var properties = new Dictionary<string, string>()
					{
						{ "Error-Description", error.Description }
					};
					var severityLevel = QuareFen.Telemetry.SeverityLevel.Error;
					MsTelemetry.Instance.SendEvent(
						"DocumentFormat.OpenXml.Validation.ValidationError", parameters, properties, severityLevel, true);
				}

				if (errorNr > 0)
				{
					var newFileInfo = createTempFileFn.Invoke();

					// The clone is disposed immediately; the opened original is still disposed
					// below, and its path is deleted on a worker task.
					document.Clone(newFileInfo.FullName)?.Dispose();
					var filePathToDelete = fileInfo.FullName;
					fileInfo = newFileInfo;

					Task.Run(() => File.Delete(filePathToDelete)).Forget();
				}
				document?.Dispose();
			}
			catch (Exception ex)
			{
				Log.WriteError("Validate", ex.Message);
			}

			return fileInfo;
		}

		public override void ProtectDocument(string password)
		{
			// Applies only when the document is not yet protected; HasProtection then takes the
			// engine's result, so a failed setProtection leaves it false.
			if (!base.HasProtection)
			{
				base.HasProtection = _document.setProtection(password);
				UpdateIsModified();
			}
		}

		public override bool RemoveProtection(string password)
		{
			// Returns true only when the document was protected and the engine accepted the
			// password; in every other case nothing changes.
			if (base.HasProtection)
			{
				//assuming we need a valid password in order to remove protection
				if (_document.removeProtection(password))
				{
					base.HasProtection = false;
					UpdateIsModified();
					return true;
				}
			}
			return false;
		}

		public void SaveDefaultProperties(quarefen.wordbe.PropertiesEditorBase props)
		{
			MainWordDocument.saveDefaultDocumentProperties(App.Current.WordDocumentDefaultsPath, props);
		}

		/// <summary>
		/// Rebuilds the entries this class owns at the end of the file-menu list. Without
		/// statistics, pages come from the page view (hidden in the web view) and words show "...".
		/// Without a saved file, size shows "not saved yet" and both dates show "...".
		/// </summary>
		private void UpdateDocumentProperties(BindingList<MiraLor.FileMenuInfoPropertyViewModel> properties, quarefen.wordbe.DocumentStatistic statistics)
		{
			if (properties == null)
			{
				return; // Can happen when the menu is not yet created when a dialogbox is shown.
			}

			BindingList<MiraLor.FileMenuInfoPropertyViewModel> propertiesList = properties;

			// Trimming to the base count first makes repeated refreshes replace the appended
			// entries instead of stacking them.
			while (propertiesList.Count > _numberOfBaseProperties)
			{
				propertiesList.RemoveAt(propertiesList.Count - 1);
			}

			FileInfo fileInfo = null;
			// Any failure to build the FileInfo is treated the same as a file that does not exist.
			try
			{
				fileInfo = new FileInfo(base.LocalFilePath);
				if (!fileInfo.Exists)
				{
					fileInfo = null;
				}
			}
			catch
			{
			}

			bool showPages = false;
			int numPages = 0;
			string numWords = string.Empty;
			if (statistics == null)
			{
				if (MainTextViewModel is WordPagesViewModel)
				{
					numPages = (MainTextViewModel as WordPagesViewModel).NumPages;
					showPages = true;
				}
				numWords = "...";
			}
			else
			{
				numPages = statistics.Pages;
				showPages = true;
				numWords = statistics.Words.ToString();
			}

			if (fileInfo == null)
			{
				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = LocalizersRegistry.Localize("miFileMenuInfoSize"),
					PropertyValue = LocalizersRegistry.Localize("miFileMenuInfoNotSavedYet")
				});

				if (showPages)
				{
					propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
					{
						PropertyName = LocalizersRegistry.Localize("miFileMenuInfoPages"),
						PropertyValue = numPages.ToString()
					});
				}

				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = LocalizersRegistry.Localize("miFileMenuInfoWords"),
					PropertyValue = numWords
				});

				// The blank-name entry acts as a spacer between the size and count entries and the
				// date entries.
				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = " ",
					PropertyValue = " "
				});

				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = LocalizersRegistry.Localize("miFileMenuInfoLastModified"),
					PropertyValue = "..."
				});

				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = LocalizersRegistry.Localize("miFileMenuInfoCreated"),
					PropertyValue = "..."
				});
			}
			else
			{
				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = LocalizersRegistry.Localize("miFileMenuInfoSize"),
					PropertyValue = MiraLor.ByteToKBExt.ToKBytesString(fileInfo.Length, 1)
				});

				if (showPages)
				{
					propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
					{
						PropertyName = LocalizersRegistry.Localize("miFileMenuInfoPages"),
						PropertyValue = numPages.ToString()
					});
				}

				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = LocalizersRegistry.Localize("miFileMenuInfoWords"),
					PropertyValue = numWords
				});

				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = " ",
					PropertyValue = " "
				});

				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = LocalizersRegistry.Localize("miFileMenuInfoLastModified"),
					PropertyValue = fileInfo.LastWriteTime.ToString()
				});

				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = LocalizersRegistry.Localize("miFileMenuInfoCreated"),
					PropertyValue = fileInfo.CreationTime.ToString()
				});
			}

			// With debug commands on and a collaboration file key present, a spacer and two
			// selectable entries, the file id and the session id, are added.
			if (MiraLor.AppConfiguration.ShowDebugCommands && !string.IsNullOrEmpty(this.Collaboration.FileKey))
			{
				propertiesList.Add(new MiraLor.FileMenuInfoPropertyViewModel
				{
					PropertyName = " ",
					PropertyValue = " "
				});

				propertiesList.Add(new MiraLor.SelectableFileMenuInfoPropertyViewModel
				{
					PropertyName = "File id:",
					PropertyValue = this.Collaboration.FileKey
				});

				propertiesList.Add(new MiraLor.SelectableFileMenuInfoPropertyViewModel
				{
					PropertyName = "Session id:",
					PropertyValue = this.Collaboration.SessionId
				});
			}
		}

		public override void LoadDocumentProperties(BindingList<MiraLor.FileMenuInfoPropertyViewModel> properties)
		{
			// The count is taken before anything is appended, so it marks where this class's
			// entries begin.
			_properties = properties;
			_numberOfBaseProperties = properties.Count;
			StartUpdateOfDocumentStatistics();
		}

		/// <summary>
		/// Starts a statistics run and waits for _statisticsTask. That task completes when
		/// StopStatistics runs, either because counting reached 1000 per mille or because the file
		/// menu was toggled. If counting never finished, the result is 0.
		/// </summary>
		public override async Task<int> GetWordsCount()
		{
			StartUpdateOfDocumentStatistics();
			await _statisticsTask;
			var result = _lastCollectedNumWords ?? 0;
			_lastCollectedNumWords = null;
			return result;
		}

		/// <summary>
		/// Re-collects statistics for the file menu. When reading is allowed, any old run is
		/// stopped and a new one is registered as a read task, with a first refresh posted at
		/// ApplicationIdle priority. When it is not allowed, CheckStartOfDocumentStatistics retries
		/// on the next CurrentOperation change.
		/// </summary>
		private void StartUpdateOfDocumentStatistics()
		{
			if (MainTextViewModel != null)
			{
				((MiraLor.MSApplication.CurrentMSApp).MainWindow as MiraLor.MSWindow).ShowHideFileMenu += WordDocumentViewModel_ShowHideFileMenu;

				if (CanExecuteCommandWithFlags(CommandTypeFlags.ReadCommand | CommandTypeFlags.CanExecuteInPrintPreview))
				{
					PropertyChanged -= CheckStartOfDocumentStatistics;
					StopStatistics();

					var realStatistics = MainTextViewModel.Model.getDocumentStatistics();
					var statistics = new WordDocumentStatistics();
					StartCollectionOfStatistics(statistics);
					statistics.StatisticsCollector = realStatistics;
					statistics.PropertyChanged += DocumentStatistics_PropertyChanged;

					(MiraLor.MSApplication.Current).MainWindow.Dispatcher.BeginInvoke(
						DispatcherPriority.ApplicationIdle,
						(Action)(() =>
						{
							UpdateDocumentProperties(_properties, statistics.Statistics);
						}));
				}
				else
				{
					PropertyChanged -= CheckStartOfDocumentStatistics;
					// Removing before adding keeps the handler attached only once, however many
					// times this branch runs.
					PropertyChanged += CheckStartOfDocumentStatistics;
				}
			}
		}

		private void CheckStartOfDocumentStatistics(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "CurrentOperation")
			{
				StartUpdateOfDocumentStatistics();
			}
		}

		/// <summary>
		/// Unsubscribes itself and stops statistics. It is also called directly once counting
		/// finishes, so both paths end the run the same way.
		/// </summary>
		private void WordDocumentViewModel_ShowHideFileMenu(object sender, bool e)
		{
			(MiraLor.MSApplication.CurrentMSApp.MainWindow as MiraLor.MSWindow).ShowHideFileMenu -= WordDocumentViewModel_ShowHideFileMenu;
			StopStatistics();
		}

		/// <summary>
		/// Every progress step refreshes the menu entries. At 1000 per mille or more, the word
		/// count is kept for GetWordsCount and the run is ended.
		/// </summary>
		private void DocumentStatistics_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			WordDocumentStatistics statistics = sender as WordDocumentStatistics;

			if (statistics != null)
			{
				UpdateDocumentProperties(_properties, statistics.Statistics);
				if (statistics.Statistics.ParsedProgressInPromills >= 1000)
				{
					_lastCollectedNumWords = statistics.Statistics.Words;
					WordDocumentViewModel_ShowHideFileMenu(this, true);
				}
			}
		}

		protected override Task<string> SaveAsAsync(string filepath, string fileType, String selectedSaveExtensionKey)
		{
			return SaveOrExportAsync(filepath, fileType, true);
		}

		protected override Task SaveCopyAsync(string fileName, string fileType)
		{
			return SaveOrExportAsync(fileName, fileType, false);
		}

		/// <summary>
		/// CheckSaveToTxt throws OperationCanceledException inside this async method, so declining
		/// the warning yields a canceled task instead of an exception for the caller.
		/// </summary>
		private async Task<String> SaveOrExportAsync(String filepath, String fileType, bool isSave)
		{
			CheckSaveToTxt(fileType);
			return await SaveOrExport(filepath, fileType, isSave);
		}

		private void CheckSaveToTxt(String newFileType)
		{
			// The match is case-insensitive, so ".TXT" also asks. Only Yes continues; No and
			// Cancel both abort.
			if (newFileType.EndsWith(".txt", StringComparison.InvariantCultureIgnoreCase))
			{
				if (MiraLor.MSMessageBox.Show(LocalizersRegistry.Localize("WarningMessage_TxtWillLoseFormatting"),
					LocalizersRegistry.Localize("Label_Warning"),
					MiraLor.MSMessageBoxButton.YesNoCancel,
					MiraLor.MSMessageBoxImage.Warning) != MiraLor.MSMessageBoxResult.Yes)
				{
					throw new OperationCanceledException();
				}
			}
		}

		/// <summary>
		/// Starts a save or export as a read task that settles through Saving_On*. An ".html"
		/// request saves RTF to the same path, and the wrapper listener then converts that file to
		/// HTML. A save also sets _isSaveInProgress, which blocks CanClose.
		/// </summary>
		private Task<string> SaveOrExport(string filepath, string fileType, bool isSave)
		{
			AsyncTask task = new AsyncTask(isSave ? LocalizersRegistry.Localize("SaveFileStatusText") : LocalizersRegistry.Localize("ExportFileStatusText"), filepath, true);
			task.OnSuccess += Saving_OnSuccess;
			task.OnFail += Saving_OnFail;
			task.OnCancel += Saving_OnCancel;
			_tasks.AddReadTask(task);
			// The reported result is the requested type, so an HTML export reports ".html" even
			// though the engine writes RTF first.
			_realFileFormat = fileType;
			_taskCompletionSource = new TaskCompletionSource<String>();
			task.setCancelable(() =>
			{
				_document.cancelSaving();
			});

			quarefen.wordbe.WBEDocumentOperationListener listener = new WBEDocumentOperationListenerImpl(task);
			if (fileType == ".html")
			{
				fileType = ".rtf";
				listener = new SaveAsRtfToHtmlListenerWrapper(listener, filepath);
			}
			_taskListener = listener;

			if (isSave)
			{
				_isSaveInProgress = true;
				_document.saveAsync(filepath, getFileTypeByExtension(fileType), listener);
			}
			else
			{
				_document.exportAsync(filepath, getFileTypeByExtension(fileType), listener);
			}

			return _taskCompletionSource.Task;
		}

		/// <summary>
		/// Exports pages through the shared page exporter as a read task settling through
		/// Saving_On*. The watermark is applied only when not empty, and the margin and comment
		/// visibility only when given. Non-null ranges limit the export to those pages.
		/// </summary>
		public Task Export(String filepath, quarefen.wordbe.WBEFileType type, String statusText, String watermarkText, quarefen.wordbe.RangesVector ranges, bool bForPrinting = false, bool bDrawBackground = false, System.Drawing.Rectangle? nonPrintableMargin = null, bool? printMarkups = null)
		{
			String documentTitle = MiraLor.MSApplication.Current?.WindowViewModel?.Document?.Title ?? Path.GetFileName(filepath);
			AsyncTask task = new AsyncTask(statusText, documentTitle, true);
			WBEDocumentOperationListenerImpl listener = new WBEDocumentOperationListenerImpl(task);
			_taskListener = listener;
			var exporter = createPageExporter(type);
			if (!String.IsNullOrEmpty(watermarkText))
			{
				exporter.setWatermarkText(watermarkText);
			}
			exporter.setExportForPrinting(bForPrinting);
			exporter.setDrawBackground(bDrawBackground);
			if (nonPrintableMargin.HasValue)
			{
				exporter.setNonPrintableArea(nonPrintableMargin.Value.X, nonPrintableMargin.Value.Y, nonPrintableMargin.Value.Width, nonPrintableMargin.Value.Height);
			}
			if (printMarkups.HasValue)
			{
				exporter.setCommentsVisible(printMarkups.Value);
			}

			task.OnSuccess += Saving_OnSuccess;
			task.OnFail += Saving_OnFail;
			task.OnCancel += Saving_OnCancel;
			_tasks.AddReadTask(task);
			_taskCompletionSource = new TaskCompletionSource<String>();
			task.setCancelable(() =>
			{
				exporter.cancelExport();
			});
			if (ranges != null)
			{
				exporter.doExport(filepath, listener, ranges);
			}
			else
			{
				exporter.doExport(filepath, listener);
			}

			return _taskCompletionSource.Task;
		}

		/// <summary>
		/// Created on first export and kept until ClearSaving disposes it at the end of the save or
		/// export.
		/// </summary>
		private quarefen.wordbe.WBEPageExporter _pageExporter;

		public quarefen.wordbe.WBEPageExporter createPageExporter(quarefen.wordbe.WBEFileType type)
		{
			if (_pageExporter == null)
			{
				_pageExporter = this._document.createPageExporter(type);
			}
			return _pageExporter;
		}

		public void InitStyleListViewModel()
		{
			// Created once per instance; CloseDocument removes the ChangeStyle handler and clears
			// it.
			if (CurrentStyleList == null)
			{
				CurrentStyleList = new StyleListViewModel(_document);
				CurrentStyleList.ChangeStyle += StyleList_ChangeStyle;
			}
		}

		public void InitChangeThemeViewModel()
		{
			if (CurrentChangeThemes == null)
			{
				CurrentChangeThemes = new ThemesViewModel(this);
			}
		}

		/// <summary>
		/// Sends the colour set to the engine in the order of the ThemeColorType values, skipping
		/// count and invalid. Each colour is taken from Colors at the index given by the enum
		/// value. Parameters that are not a ColorSetBase, or calls with no main view, are ignored.
		/// </summary>
		private void ApplyColorSet(object colorSet)
		{
			if (MainTextViewModel != null && colorSet is MiraLor.ColorSetBase)
			{
				MiraLor.ColorSetBase customColorSet = colorSet as MiraLor.ColorSetBase;
				quarefen.wordbe.UnsignedVector colorsVector = new quarefen.wordbe.UnsignedVector();

				Array values = Enum.GetValues(typeof(quarefen.wordbe.ThemeColorType));
				foreach (quarefen.wordbe.ThemeColorType val in values)
				{
					if (val != quarefen.wordbe.ThemeColorType.count &&
						 val != quarefen.wordbe.ThemeColorType.invalid)
					{
						colorsVector.Add((uint)(MiraLor.ColorConverterHelper.ColorToInt(customColorSet.Colors[(int)val])));
					}
				}

				MainTextViewModel.Model.setCustomThemeColors(customColorSet.ThemeSetName, colorsVector);
			}
		}
		/// <summary>
		/// Rebuilt on each page-view load; both commands can run only while EditFunctionsEnabled is
		/// true.
		/// </summary>
		private void InitCommands()
		{
			ApplyFontSetCommand = new MiraLor.DelegateCommand((param) => { ApplyFontSet(param); },
					(param) => { return EditFunctionsEnabled; });
			ApplyColorSetCommand = new MiraLor.DelegateCommand((colorSet) => { ApplyColorSet(colorSet); },
					(colorSet) => { return EditFunctionsEnabled; });
		}

		private void ApplyFontSet(object parameter)
		{
			MiraLor.Controls.SideBars.ThemesSideBar.FontSet font = parameter as MiraLor.Controls.SideBars.ThemesSideBar.FontSet;
			if (font != null)
			{
				MainTextViewModel.Model.setCustomThemeFonts(font.Name,
					font.LatinScript.MajorFont, font.LatinScript.MinorFont,
					font.EastAsianScript.MajorFont, font.EastAsianScript.MinorFont,
					font.ComplexScript.MajorFont, font.ComplexScript.MinorFont);
			}
		}

		private void StyleList_ChangeStyle(int styleId)
		{
			ActiveEditingViewModel?.ChangeStyle(styleId);
		}

		public void UpdateCurrentStyle(IStyleProperty paragraphStyle, IStyleProperty spanStyle)
		{
			CurrentStyleList?.UpdateSelectedStyle(paragraphStyle, spanStyle);
		}

		/// <summary>
		/// Also subscribed to style and theme change events and called during loading. It
		/// reinitialises the style items, then drops the theme and page background view models so
		/// they are rebuilt on their next read.
		/// </summary>
		public void UpdateStylesList()
		{
			CurrentStyleList?.InitStyleItems();
			ReloadTheme();
		}

		public void ReloadTheme()
		{
			// Clearing the theme view model disposes its theme through the setter.
			WordDocumentThemeViewModel = null;
			PageBackgroundViewModel = null;
		}

		public void UpdateTrackChangesState()
		{
			TrackChanges = _document.trackingEnabled();
		}

		public void UpdateAuthors()
		{
			this.Authors.RefreshDocumentAuthors();
		}

		protected override Task ExportToPdfAsync(string filepath)
		{
			return ExportToPdfAsync(filepath, null);
		}

		/// <summary>
		/// Adds the localized watermark unless the account is premium. It converts the page ranges
		/// only when there is at least one, takes the file type from the path, and exports with the
		/// background drawn and not for printing.
		/// </summary>
		protected override Task ExportToPdfAsync(string filepath, object parameter)
		{
			String watermark = String.Empty;
			if (!MiraLor.MSConnect.MSConnect.Instance.ApplicationMode.IsPremium)
			{
				watermark = LocalizersRegistry.Localize("ExportToPdfWatermark");
			}

			var exportToPdfSettings = parameter as ExportToPDFSettings;
			quarefen.wordbe.RangesVector pageRanges = null;
			if (exportToPdfSettings != null)
			{
				if (exportToPdfSettings.PageRanges?.Count > 0)
				{
					pageRanges = Utils.WordBeUtils.ListToRangesVector(exportToPdfSettings.PageRanges);
				}
			}

			return Export(filepath, getFileTypeByName(filepath), LocalizersRegistry.Localize("ExportFileStatusText"), watermark, pageRanges, false, true, null, exportToPdfSettings?.PrintMarkups);
		}

		protected override Task ExportToHtmlAsync(string filePath)
		{
			return SaveOrExport(filePath, ".html", false);
		}

		/// <summary>
		/// Runs after every save or export outcome: it clears the listener and completion source,
		/// disposes the cached page exporter and ends the save-in-progress state.
		/// </summary>
		private void ClearSaving()
		{
			_taskListener = null;
			_taskCompletionSource = null;
			if (_pageExporter != null)
			{
				_pageExporter.Dispose();
				_pageExporter = null;
			}
			_isSaveInProgress = false;
		}

		private void Saving_OnCancel()
		{
			_taskCompletionSource?.SetCanceled();
			ClearSaving();
		}

		private void Saving_OnFail(Exception ex)
		{
			_taskCompletionSource?.SetException(ex);
			ClearSaving();
		}

		private void Saving_OnSuccess()
		{
			_taskCompletionSource?.SetResult(_realFileFormat);
			// Exports settle here too, so IsModified is refreshed from the engine after every
			// successful save or export.
			base.IsModified = MainWordDocument.isModified();
			ClearSaving();
		}

		/// <summary>
		/// A path without an extension exports as Docx.
		/// </summary>
		private quarefen.wordbe.WBEFileType getFileTypeByName(String filepath)
		{
			String extension = System.IO.Path.GetExtension(filepath);
			if (!String.IsNullOrEmpty(extension))
				return getFileTypeByExtension(extension);

			return quarefen.wordbe.WBEFileType.Docx;
		}

		/// <summary>
		/// Lower-cases first, so ".DOCX" maps to Docx; any unlisted extension also falls back to
		/// Docx.
		/// </summary>
		private quarefen.wordbe.WBEFileType getFileTypeByExtension(string extension)
		{
			extension = extension.ToLower();

			if (extension == ".doc")
				return quarefen.wordbe.WBEFileType.Doc;
			else if (extension == ".docm")
				return quarefen.wordbe.WBEFileType.Docm;
			else if (extension == ".docx")
				return quarefen.wordbe.WBEFileType.Docx;
			else if (extension == ".dotx")
				return quarefen.wordbe.WBEFileType.Dotx;
			else if (extension == ".dot")
				return quarefen.wordbe.WBEFileType.Dot;
			else if (extension == ".dotm")
				return quarefen.wordbe.WBEFileType.Dotm;
			else if (extension == ".odt")
				return quarefen.wordbe.WBEFileType.Odt;
			else if (extension == ".rtf")
				return quarefen.wordbe.WBEFileType.Rtf;
			else if (extension == ".txt")
				return quarefen.wordbe.WBEFileType.Txt;
			else if (extension == ".pdf")
				return quarefen.wordbe.WBEFileType.Pdf;
			else if (extension == ".xps")
				return quarefen.wordbe.WBEFileType.Xps;
			else
				return quarefen.wordbe.WBEFileType.Docx;
		}

		private string getExtensionByFileType(quarefen.wordbe.Format fileType)
		{
			switch (fileType)
			{
				case quarefen.wordbe.Format.DOC:
					return ".doc";
				case quarefen.wordbe.Format.DOCX:
					return ".docx";
				case quarefen.wordbe.Format.ODT:
					return ".odt";
				case quarefen.wordbe.Format.RTF:
					return ".rtf";
				case quarefen.wordbe.Format.PLAIN_TEXT:
					return ".txt";
				default:
					return "";
			}
		}

		/// <summary>
		/// Closing is allowed only if every task can be canceled and no save is running.
		/// </summary>
		public bool CanClose()
		{
			return _tasks.AreAllTasksCancelable() && !_isSaveInProgress;
		}

		/// <summary>
		/// Attached by Close; it detaches itself and closes the document on the first task change
		/// that leaves no active task.
		/// </summary>
		private void closeIfNoActiveTask()
		{
			if (!_tasks.HasActiveTask)
			{
				_tasks.TasksChanged -= closeIfNoActiveTask;
				CloseDocument();
			}
		}

		public enum EView
		{
			Page, Web
		};

		/// <summary>
		/// Prepares the style list, themes and commands, then builds and loads a new page view
		/// model and makes it the main, active and editing view. Only after the switch is the
		/// previous web presentation and its view model closed.
		/// </summary>
		private void loadPageView()
		{
			InitStyleListViewModel();

			InitChangeThemeViewModel();

			InitCommands();

			var oldViewModel = MainTextViewModel;
			var newViewModel = new WordPagesViewModel(this);
			newViewModel.load(_document);
			MainTextViewModel = newViewModel;
			newViewModel.showBalloonsPane(true);
			newViewModel.showOnlyRevisionComments(true);
			ActiveViewModel = MainTextViewModel;
			ActiveEditingViewModel = MainTextViewModel;
			ActiveViewModel.Model.disableSystemLanguagePreference();
			if (oldViewModel != null)
			{
				oldViewModel.willCloseDocument();

				_document.closeWebPresentation();

				oldViewModel.closeDocument();
			}
		}

		/// <summary>
		/// async void, so exceptions from the undo task are not returned to the caller.
		/// </summary>
		public async void Undo()
		{
			await UndoRedo(InternalUndo);
		}

		private void InternalUndo()
		{
			_document?.Undo();
		}

		public async void Redo()
		{
			await UndoRedo(InternalRedo);
		}

		/// <summary>
		/// The editing view model is captured first. Repeats that the engine marks as UI repeats
		/// run directly on this thread; others run as a change task through UndoRedo.
		/// </summary>
		public async void Repeat()
		{
			if (_document != null)
			{
				var activeEditingVM = ActiveEditingViewModel;
				var redo = new Action(() =>
					{
						if (activeEditingVM != null)
						{
							_document?.Repeat(activeEditingVM.WordRepeatUIDelegate);
						}
					});

				if (_document.IsUIRepeat())
				{
					redo.Invoke();
				}
				else
				{
					await UndoRedo(redo);
				}
			}
		}

		/// <summary>
		/// The editing view's state is taken before the action runs as a change task. If the task
		/// outlasts MaxTaskExecutionDelay, HasChangeTask is still true afterwards, so a second
		/// UndoRedoExecuted call is queued and runs when the task ends. The operation name defaults
		/// to the caller's member name, for example "UndoAsynTask".
		/// </summary>
		internal async Task UndoRedo(Action undoRedo, [CallerMemberName] string opNameId = null)
		{
			var state = ActiveEditingViewModel?.BeforeUndoRedo();

			await callAsyncTask(undoRedo, CommandTypeFlags.ChangeCommand, $"{opNameId}AsynTask");
			ActiveEditingViewModel?.UndoRedoExecuted(state.GetValueOrDefault());
			if (MainTextViewModel != ActiveEditingViewModel)
			{
				MainTextViewModel?.MakeSelectionVisible(false);
			}
			if (HasChangeTask)
			{
				postOnUiThread(() =>
					{
						ActiveEditingViewModel?.UndoRedoExecuted(state.GetValueOrDefault());
					});
			}
			WordDocumentUndoRedoExecuted?.Invoke();
		}

		private void InternalRedo()
		{
			_document?.Redo();
		}

		public bool CanUndo()
		{
			// Every requery refreshes IsModified as a side effect.
			UpdateIsModified();
			if (!EditFunctionsEnabled)
			{
				return false;
			}
			if (_document == null)
			{
				return false;
			}
			return _document.CanUndo();
		}

		public bool CanRedo()
		{
			if (!EditFunctionsEnabled)
			{
				return false;
			}
			return _document != null && _document.CanRedo();
		}

		public bool CanRepeat()
		{
			return EditFunctionsEnabled && ActiveEditingViewModel != null && _document != null && _document.CanRepeat(ActiveEditingViewModel.WordRepeatUIDelegate);
		}

		/// <summary>
		/// Sets the shared redo or repeat state for the combined button and reports whether either
		/// action is possible.
		/// </summary>
		public bool CanRedoRepeat()
		{
			bool canRedo = CanRedo();
			RedoRepeatManager.State = canRedo ? MiraLor.ResourceManagement.RedoRepeatState.Redo : MiraLor.ResourceManagement.RedoRepeatState.Repeat;
			return canRedo || CanRepeat();
		}

		public void RedoRepeat()
		{
			if (CanRedo())
			{
				Redo();
			}
			else
			{
				Repeat();
			}
		}

		private void InitGridlines(WordBasePresenterViewModel pageViewModel)
		{
			// Reads the stored setting on each call, so every newly active view shows grid lines
			// as currently configured.
			bool showGridLines = applicationSettingsRepository.Read<IApplicationSettings>().ShowTableGridLines;
			pageViewModel?.ShowTableGridLines(showGridLines);
			NotifyPropertyChanged("ShowTableGridLinesCheck");
		}

		/// <summary>
		/// Receives view changes from the engine and builds the view models for sub-documents.
		/// Every callback is marshalled synchronously onto the application dispatcher, so the
		/// calling engine thread waits for the UI work to finish.
		/// </summary>
		class WBEWordDocumentListenerImpl : quarefen.wordbe.WBEWordDocumentListener
		{
			private WordDocumentViewModel documentVM;

			private WordWebViewModel pendingWebView = null;
			private WordLinkedTextBoxesViewModel pendingLinkedTextBoxesView = null;

			public WBEWordDocumentListenerImpl(WordDocumentViewModel documentVM)
			{
				this.documentVM = documentVM;
			}

			public override void activeViewChangedToMainDocument()
			{
				WordDocumentViewModel referenceForClosure = documentVM;
				System.Windows.Application.Current.Dispatcher.Invoke(new ThreadStart(() =>
				{
					referenceForClosure.ReturnToMainTextEdit();
				}));
			}

			/// <summary>
			/// The pending view model made by the matching create callback is handed over and then
			/// forgotten. A sub-document type other than the two handled loads nothing.
			/// </summary>
			public override void activeViewChangedToSubdocument(quarefen.wordbe.WBESubDocPresentation newView)
			{
				WordDocumentViewModel referenceForClosure = documentVM;

				System.Windows.Application.Current.Dispatcher.Invoke(new ThreadStart(() =>
				{
					referenceForClosure.ActiveViewModel.DocumentEditorCommands.RefreshVisualizationMode();
					switch (newView.getType())
					{
						case quarefen.wordbe.WBESubDocPresentation.SubDocType.SingleRect:
							referenceForClosure.loadSubViewFromPresenter(newView.asSingleRectPresentation(), pendingWebView);
							pendingWebView = null;
							break;
						case quarefen.wordbe.WBESubDocPresentation.SubDocType.MultiRect:
							referenceForClosure.loadMultiRectSubViewFromPresenter(newView.asMultiRectPresentation(), pendingLinkedTextBoxesView);
							pendingLinkedTextBoxesView = null;
							break;
					}
				}));
			}

			/// <summary>
			/// The engine asks for a view delegate before it reports the sub-document. The new web
			/// view model is kept in pendingWebView until activeViewChangedToSubdocument consumes
			/// it. Headers and footers get their own command set.
			/// </summary>
			public override quarefen.wordbe.WBEWebPresentationDelegate createViewDelegateForSingleRectSubView(quarefen.wordbe.DocumentEditorTextId textId, int subTextId, int refStart, int refEnd)
			{
				var documentVM = this.documentVM;
				quarefen.wordbe.WBEWebPresentationDelegate delegateResult = System.Windows.Application.Current.Dispatcher.Invoke(new Func<quarefen.wordbe.WBEWebPresentationDelegate>(() =>
				{
					BaseWordView.ViewCommands commands;

					if (textId == quarefen.wordbe.DocumentEditorTextId.header || textId == quarefen.wordbe.DocumentEditorTextId.footer)
					{
						commands = new BaseWordView.HeaderFooterSubDocumentCommands();
					}
					else
					{
						commands = new BaseWordView.SubDocumentCommands();
					}

					pendingWebView = new WordWebViewModel(documentVM, commands);
					return pendingWebView.WebDelegate;
				}));

				return delegateResult;
			}

			public override quarefen.wordbe.WBEMultiRectSubDocPresentationDelegate createViewDelegateForMultiRectSubView(quarefen.wordbe.DocumentEditorTextId textId, int subTextId, int refStart, int refEnd)
			{
				var documentVM = this.documentVM;
				quarefen.wordbe.WBEMultiRectSubDocPresentationDelegate viewDelegate = System.Windows.Application.Current.Dispatcher.Invoke(new Func<quarefen.wordbe.WBEMultiRectSubDocPresentationDelegate>(() =>
				{
					pendingLinkedTextBoxesView = new SubDocumentViews.WordLinkedTextBoxesViewModel(documentVM, new BaseWordView.SubDocumentCommands(),  new PixelsTwipsAndIPs());
					return pendingLinkedTextBoxesView.LinkedTextBoxesDelegate;
				}));

				return viewDelegate;
			}
		}

		/// <summary>
		/// Bridges the engine's reload callbacks to ReloadFile. Outcomes complete the task source
		/// that ReloadFile awaits rather than the AsyncTask, and _wbeDocument carries the document
		/// object back after the views are torn down.
		/// </summary>
		private class WBEDocumentReloadListenerImpl : quarefen.wordbe.WBEDocumentReloadListener
		{
			private readonly AsyncTask _progressTask;
			private readonly TaskCompletionSource<bool> _loadTaskSource;
			private readonly WordDocumentViewModel _document;
			public quarefen.wordbe.WBEWordDocument _wbeDocument;

			public WBEDocumentReloadListenerImpl(AsyncTask progressTask, TaskCompletionSource<bool> loadTaskSource, WordDocumentViewModel document)
			{
				_progressTask = progressTask;
				_loadTaskSource = loadTaskSource;
				_document = document;
			}

			public override void onError(quarefen.wordbe.WBEDocumentError error)
			{
				_loadTaskSource.SetException(new WbeErrorException(error));
			}

			public override void onSuccess()
			{
				_loadTaskSource.SetResult(true);
			}

			public override void onProgress(int promils)
			{
				// Scaled to at most 900 in integer arithmetic: 1000 becomes 900, and 7 becomes
				// 63/10 = 6.
				_progressTask.ProgressInPromiles = promils * 9 / 10;
			}

			public override void onCanceled()
			{
				_loadTaskSource.SetCanceled();
			}

			public override void willChangeDocument()
			{
				// Invoke is synchronous, so the engine continues only after the views are closed
				// and _wbeDocument is set.
				_document._dispatcher.Invoke(new Action(() =>
				{
					_wbeDocument = _document.CloseDocumentForReload();
				}));
			}
		}

		/// <summary>
		/// Maps engine outcomes onto an AsyncTask. Only cancellation is marshalled onto the
		/// application dispatcher; errors, success and progress reach the task on the calling
		/// thread.
		/// </summary>
		private class WBEDocumentOperationListenerImpl : quarefen.wordbe.WBEDocumentOperationListener
		{
			private readonly AsyncTask _task;

			public WBEDocumentOperationListenerImpl(AsyncTask task)
			{
				_task = task;
			}

			public override void onError(quarefen.wordbe.WBEDocumentError error)
			{
				_task.Failed(new WbeErrorException(error));
			}

			public override void onSuccess()
			{
				_task.Succeeded();
			}

			public override void onProgress(int promils)
			{
				_task.ProgressInPromiles = promils;
			}

			public override void onCanceled()
			{
				MiraLor.MSApplication.Current.Dispatcher.Invoke(new Action(() =>
				{
					_task.Canceled();
				}));
			}
		}

		/// <summary>
		/// Used for HTML export: the engine saves RTF to the target path and, on success, that file
		/// is rewritten as HTML before success is passed on.
		/// </summary>
		private class SaveAsRtfToHtmlListenerWrapper : quarefen.wordbe.WBEDocumentOperationListener
		{
			private quarefen.wordbe.WBEDocumentOperationListener _wrappedListener;
			private string _pathToFile;
			private bool _succeeded;

			public SaveAsRtfToHtmlListenerWrapper(quarefen.wordbe.WBEDocumentOperationListener wrappedListener, string pathToFile)
			{
				_wrappedListener = wrappedListener;
				_pathToFile = pathToFile;
				_succeeded = false;
			}

			public override void onError(quarefen.wordbe.WBEDocumentError err)
			{
				_wrappedListener.onError(err);
			}

			/// <summary>
			/// Conversion runs on a dedicated STA thread that this callback joins, so the engine's
			/// success callback waits for it. A failed conversion is reported as the "other" error.
			/// </summary>
			public override void onSuccess()
			{
				Thread convertThread = new Thread(convertRtfToHtml);
				convertThread.SetApartmentState(ApartmentState.STA);
				convertThread.Start();
				convertThread.Join();

				if (_succeeded)
				{
					_wrappedListener.onProgress(1000);
					_wrappedListener.onSuccess();
				}
				else
				{
					_wrappedListener.onError(quarefen.wordbe.WBEDocumentError.other);
				}
			}

			public override void onCanceled()
			{
				_wrappedListener.onCanceled();
			}

			public override void onProgress(int promiles)
			{
				// Engine progress is scaled to 90%, for example 500 becomes 450, and the last step
				// to 1000 is reported only after the conversion.
				_wrappedListener.onProgress((int)(promiles * 0.9));
			}

			private void convertRtfToHtml()
			{
				try
				{
					// The RTF is read from the target path, wrapped in a minimal HTML document and
					// written back over the same file.
					string htmlBody = RtfToHtmlConverter.ConvertRtfToHtml(File.ReadAllText(_pathToFile));
					string html = "<html><head><meta http-equiv=Content-Type content=\"text/html; charset=utf-16\"></head><body>";
					html += htmlBody;
					html += "</body></html>";
					File.WriteAllText(_pathToFile, html);
					_succeeded = true;
				}
				catch (Exception ex)
				{
					Log.WriteRelease("WBEDocumentTypeConverterImpl::convertFromSourceToDestination", "Exception: {0}", ex.ToString());
					_succeeded = false;
				}
			}
		}

		private class WBEDocumentLoaderListenerImpl : quarefen.wordbe.WBEDocumentLoaderListener
		{
			private readonly AsyncTask _task;
			private readonly string fileName;
			private WordDocumentViewModel _vm;
			private int _numberOfStyles;
			private int _numberOfLoadedStyles;
			private bool _forRecover;

			public WBEDocumentLoaderListenerImpl(AsyncTask task, string fileName, WordDocumentViewModel vm, bool forRecover)
			{
				_task = task;
				this.fileName = fileName;
				_vm = vm;
				_numberOfStyles = 0;
				_numberOfLoadedStyles = 0;
				_forRecover = forRecover;
			}

			public override void onError(quarefen.wordbe.WBEDocumentError error)
			{
				// Only during recovery is the generic "other" error replaced by
				// NoMessageException; other errors still use WbeErrorException.
				if (_forRecover && error == quarefen.wordbe.WBEDocumentError.other)
				{
					_task.Failed(new NoMessageException());
					return;
				}
				_task.Failed(new WbeErrorException(error));
			}

			public override void onSuccess()
			{
				_task.Succeeded();
			}

			public override void onProgress(int promils)
			{
				_task.ProgressInPromiles = promils;
				// Refreshes the style list only once the style count is non-zero, equal to the
				// previous report, and not yet loaded. For example, counts 0, 40, 40, 40 trigger
				// one refresh at the second 40; a later 55, 55 triggers another.
				int numberOfStyles = _vm?.MainWordDocument?.getNumberOfStyles() ?? 0;
				if (numberOfStyles > 0 && numberOfStyles == _numberOfStyles && numberOfStyles != _numberOfLoadedStyles)
				{
					_numberOfLoadedStyles = numberOfStyles;
					_numberOfStyles = numberOfStyles;
					MiraLor.MSApplication.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						_vm.UpdateStylesList();
					}));
					return;
				}
				_numberOfStyles = numberOfStyles;
			}

			/// <summary>
			/// Cancellation is posted without waiting, unlike the synchronous password callbacks
			/// below.
			/// </summary>
			public override void onCanceled()
			{
				MiraLor.MSApplication.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					_task.Canceled();
				}));
			}

			public override string onProvidePassword()
			{
				string password = "";
				// Blocks the engine thread until the dialog closes. Any result other than OK
				// returns an empty password. The view model, when present, is marked as protected
				// before asking.
				MiraLor.MSApplication.Current.Dispatcher.Invoke(new Action(() =>
				{
					if (_vm != null)
					{
						_vm.HasProtection = true;
					}
					MiraLor.PasswordDialog passwordDialog = new MiraLor.PasswordDialog(null);
					passwordDialog.ShowDialog();
					if (passwordDialog.DialogResult.HasValue && passwordDialog.DialogResult.Value)
					{
						password = passwordDialog.UserPassword;
						return;
					}
					password = "";
				}));
				return password;
			}

			public override void onPasswordInvalid()
			{
				MiraLor.MSApplication.Current.Dispatcher.Invoke(new Action(() =>
				{
					MiraLor.MSMessageBox.Show(LocalizersRegistry.Localize("PasswordDialog_WrongPassword") + Environment.NewLine + fileName,
						LocalizersRegistry.Localize("PasswordDialog_WrongPasswordTitle"),
						MiraLor.MSMessageBoxButton.OK,
						MiraLor.MSMessageBoxImage.Warning);
				}));
			}
		}

		public void loadSubViewFromPresenter(quarefen.wordbe.WBEWebPresentation webPresentation, WordWebViewModel pendingWebView)
		{
			MainTextViewModel.StartEditingOfSubDocument(webPresentation, pendingWebView);
		}

		public void loadMultiRectSubViewFromPresenter(quarefen.wordbe.WBEMultiRectSubDocPresentation presentation, WordLinkedTextBoxesViewModel pendingModel)
		{
			MainTextViewModel.StartEditingOfLinkedTextBox(presentation, pendingModel);
		}

		public void ReturnToMainTextEdit()
		{
			MainTextViewModel.ReturnToMainTextEdit();
		}
		/// <summary>
		/// The sub-view becomes both the active view and the editing view; the editing assignment
		/// still needs EditFunctionsEnabled.
		/// </summary>
		public void loadSubView(WordBasePresenterViewModel subViewModel)
		{
			SubTextViewModel = subViewModel;
			ActiveViewModel = SubTextViewModel;
			ActiveEditingViewModel = SubTextViewModel;
		}

		/// <summary>
		/// willCloseDocument runs while the sub-view is still active, and closeDocument runs only
		/// after the main view is active again.
		/// </summary>
		public void closeSubView()
		{
			WordBasePresenterViewModel subView = SubTextViewModel;
			subView?.willCloseDocument();

			SubTextViewModel = null;
			ActiveViewModel = MainTextViewModel;
			ActiveEditingViewModel = MainTextViewModel;

			subView?.closeDocument();
		}

		public void ShowProofingOptions(object parameter)
		{
			ProofingOptionsDialog proofingOptionsDialog = new ProofingOptionsDialog();

			bool result = proofingOptionsDialog.ShowDialog().Value;
		}

		/// <summary>
		/// Test commands run through RunLongOperation: the engine is told to sleep before the next
		/// operation, so the progress and input-blocking paths can be seen.
		/// </summary>
		public async void RunLongTestOperation()
		{
			await RunLongOperation(() =>
			{
				var docView = MainTextViewModel?.Model;
				var editorView = docView?.getEditorView();
				editorView?.toggleBold();
			}, CommandTypeFlags.ChangeCommand, "miTestLongOperation");
		}

		public async void RunLongSelectionOperation()
		{
			await RunLongOperation(() =>
			{
				MainTextViewModel?.Model?.getEditorView()?.moveCursorToDocumentEnd();
			}, CommandTypeFlags.ReadCommand, "miTestLongSelectionOperation");
		}

		public async void RunLongCopyOperation()
		{
			await RunLongOperation(() =>
			{
				using WindowsClipboard cb = new WindowsClipboard();

				WordBasePresenterViewModel viewModel = MainTextViewModel;
				if (viewModel == null)
				{
					return;
				}
				viewModel.Model.copy(cb);
			}, CommandTypeFlags.ReadCommand, "miTestLongClipboardOperation");
		}

		private async Task RunLongOperation(Action action, CommandTypeFlags cmdType, string opNameId, int milliseconds = 10000)
		{
			// The delay before callAsyncTaskImpl returns is half the sleep, for example 5000 ms
			// for the default 10000, so the task visibly runs past the window.
			_overrideMaxTaskExecutionDelay = TimeSpan.FromMilliseconds(milliseconds / 2);
			MainTextViewModel?.Model?.getEditorView()?.setNextOperationSleepTime(milliseconds);
			await callAsyncTask(action, cmdType, opNameId);
			_overrideMaxTaskExecutionDelay = null;
		}

		/// <summary>
		/// Hides the ink sidebar of the outgoing page view, installs a new web view model as main,
		/// active and editing view, then closes the old view.
		/// </summary>
		private void loadWebView()
		{
			var oldViewModel = MainTextViewModel;
			if (PagesViewModel != null)
			{
				PagesViewModel.IsInkSidebarVisible = false;
			}
			var newViewModel = new WordWebViewModel(this, new BaseWordView.MainTextWebViewCommands());
			newViewModel.load(_document);
			MainTextViewModel = newViewModel;
			ActiveViewModel = MainTextViewModel;
			ActiveEditingViewModel = MainTextViewModel;

			CloseOldViewModel(oldViewModel);
		}

		/// <summary>
		/// Waits for any print task first, ignoring how it ended, so the pages presentation is not
		/// closed while printing.
		/// </summary>
		private async void CloseOldViewModel(WordBasePresenterViewModel oldViewModel)
		{
			if (this.CurrentPrintTask != null)
			{
				try
				{
					await this.CurrentPrintTask;
				}
				catch (Exception)
				{

				}
			}

			if (oldViewModel != null)
			{
				oldViewModel.willCloseDocument();

				_document.closePagesPresentation();

				oldViewModel.closeDocument();
			}
		}

		/// <summary>
		/// Teardown order: the handlers are detached and the document and main view are warned.
		/// Then the style list, find/replace and view references are cleared and statistics stop.
		/// After that the main view, the theme and the engine document are closed without saving.
		/// MainWordDocument is cleared last before DocumentClosed fires.
		/// </summary>
		private void CloseDocument()
		{
			MiraLor.MSConnect.MSConnect.Instance.ApplicationMode.PropertyChanged -= ApplicationModePropertyChanged;

			_tasks.TasksChanged -= TasksStateChanged;
			_document?.willCloseDocument();

			var mainTextView = MainTextViewModel;
			mainTextView?.willCloseDocument();

			if (CurrentStyleList != null)
			{
				CurrentStyleList.ChangeStyle -= StyleList_ChangeStyle;
			}
			CurrentStyleList = null;
			_findReplace = null;

			ActiveEditingViewModel = null;
			ActiveViewModel = null;
			MainTextViewModel = null;

			TableStylesVM = null;
			StopStatistics();

			mainTextView?.closeDocument();

			_documentThemeViewModel?.DisposeTheme();

			_document?.close(quarefen.wordbe.WordDocumentCloseType.DONT_SAVE_CHANGES);
			_document?.Dispose();

			MainWordDocument = null;

			DocumentClosed?.Invoke();
		}

		public event Action DocumentClosed;

		/// <summary>
		/// Offers the encoding dialog with up to the first 8192 bytes of the file as a preview. An
		/// empty file returns "UTF-8" without a dialog; cancelling returns "", which OpenAsync
		/// turns into a canceled open.
		/// </summary>
		private String GetEncodingForFile(string filepath, string defaultSelectedEncoding)
		{
			EncodingDialogViewModel viewModel = new EncodingDialogViewModel();
			if (!String.IsNullOrEmpty(defaultSelectedEncoding))
			{
				viewModel.DefaultSelectedEncodingName = defaultSelectedEncoding;
			}
			using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				int length = (int)Math.Min(fs.Length, 8192);
				if (length == 0)
				{
					return "UTF-8";
				}
				byte[] textBytes = new byte[length];
				fs.Read(textBytes, 0, length);
				fs.Close();
				viewModel.TextBytes = textBytes;
			}
			EncodingDialog encodingDialog = new EncodingDialog() { DataContext = viewModel };
			bool? result = encodingDialog.ShowDialog();
			if (result == true)
			{
				return viewModel.SelectedEncoding.Name;
			}
			else
			{
				return "";
			}
		}

		private void InitAutoCorrectRules()
		{
			// Needs the main view model, so callers run it after LoadView or loadPageView.
			this.MainTextViewModel.RefreshAutoCorrectViewModel();
		}

		#region IOperationState

		/// <summary>
		/// Notifies that another async operation has started. Thread-safe.
		/// E.g. document loading.
		/// </summary>
		/// <param name="task">Task containing progress and result.</param>
		/// <param name="taskType">Indicates if this is a change task or a read task
		/// </param>
		public void AddAsyncTask(AsyncTask task, CommandTypeFlags taskType)
		{
			// Flags that include ReadCommand add a read task; all others replace the current
			// change task.
			if ((taskType & CommandTypeFlags.ReadCommand) != CommandTypeFlags.ChangeCommand)
			{
				_tasks.AddReadTask(task);
			}
			else
			{
				_tasks.SetChangeTask(task);
			}
		}

		/// <summary>
		/// Starts the blocker loop that holds back input while a background action runs inside the
		/// wait window.
		/// </summary>
		private void BlockInputQueue()
		{
			this._blockInputQueue = true;

			DispatchInputActionBlocker();
		}

		private void UnblockInputQueue()
		{
			// Also posts a requery at Normal priority, so commands re-enable as soon as the window
			// closes.
			this._blockInputQueue = false;

			NotifyExecutionChangeFlags(DispatcherPriority.Normal);
		}

		private void DispatchInputActionBlocker()
		{
			// Re-posts itself at Loaded priority, which WPF ranks above Input, so queued input
			// waits while the flag stays set; the loop ends on the first pass after the flag
			// clears.
			if (_blockInputQueue)
			{
				_dispatcher.BeginInvoke(DispatchInputActionBlocker, DispatcherPriority.Loaded);
			}
		}

		protected TimeSpan MaxTaskExecutionDelay => _overrideMaxTaskExecutionDelay ?? DefaultMaxTaskExecutionDelay;

		private Utils.IDispatcher _dispatcher;
		private readonly WordDocumentChangeEvents _changeEvents;
		private bool _commentsSidebarExpanded;

		/// <summary>
		/// Runs callAsyncTaskImpl through the dispatcher at Normal priority and returns its Task,
		/// so callers on any thread start the work from the UI thread.
		/// </summary>
		public Task callAsyncTask(Action action, CommandTypeFlags cmdType, string opNameId)
		{
			return _dispatcher.Invoke(() =>
				callAsyncTaskImpl(action, cmdType, opNameId),
				DispatcherPriority.Normal);
		}

		/// <summary>
		/// Call this method to return immediately: after MaxTaskExecutionDelay passes, without allowing input processing
		/// for the duration of the task.
		/// </summary>
		/// <param name="action">Code that might be long to execute.</param>
		/// <param name="cmdType">ReadTask or ChangeTask?</param>
		/// <param name="opNameId">Some identifier, suitable for SharedResource.resx, 
		/// to be shown in the progress bar, and for debugging.</param>
		/// <returns></returns>
		private async Task callAsyncTaskImpl(Action action, CommandTypeFlags cmdType, string opNameId)
		{
			var actionName = $"{nameof(callAsyncTask)}";
			Log.WriteRelease(actionName, opNameId);
			try
			{
				// The action runs on the thread pool; the wrapper task is what _tasks tracks and
				// what the progress bar shows.
				Task backgroundTask = Task.Factory.StartNew(action);
				WordApp.utils.AsyncTask task = new DotNetAsyncTaskWrapper(backgroundTask, LocalizersRegistry.Localize(opNameId), false);

				AddAsyncTask(task, cmdType);

				BlockInputQueue();

				// When time passes, this returns normally
				Task<Task> finishedTask = Task.WhenAny(backgroundTask, Task.Delay(MaxTaskExecutionDelay));
				await finishedTask;

				UnblockInputQueue();

				// The action is awaited only if it finished inside the window, which rethrows its
				// exception here. A longer action keeps running, still tracked by _tasks, and this
				// method returns.
				if (finishedTask.Result == backgroundTask)
				{
					await backgroundTask;
				}
			}
			catch (Exception ex)
			{
				//This should rethrow the exception such WBE logic could handle it properly
				Log.WriteRelease(actionName, "Exception {0}", ex.ToString());
				throw;
			}
			finally
			{
				// Also runs when the action throws, so input is never left blocked.
				UnblockInputQueue();
			}
		}

		public void postOnUiThread(quarefen.wordbe.WBERunnable runnable)
		{
			// A new WBERunnable is built from the given one, and the lambda runs and then disposes
			// that instance.
			quarefen.wordbe.WBERunnable rCopy = new quarefen.wordbe.WBERunnable(runnable);
			postOnUiThread(() =>
			{
				try
				{
					rCopy.run();
				}
				finally
				{
					rCopy.Dispose();
				}
			});
		}

		private Queue<Action> _postOnUiActionsQueue = new Queue<Action>();

		public void postOnUiThread(Action action)
		{
			// Without a change task the action is posted at once. During one it is queued, and
			// RunCollectedUiActions releases it when TasksStateChanged sees the task end. The lock
			// keeps the check and the enqueue together.
			lock (_postOnUiActionsQueue)
			{
				if (!_tasks.HasChangeTask)
				{
					internalPostOnUIThread(action);
					return;
				}
				_postOnUiActionsQueue.Enqueue(action);
			}
		}

		public void RunCollectedUiActions()
		{
			// Drains the queue in FIFO order under the same lock; each action is only posted here,
			// not run.
			lock (_postOnUiActionsQueue)
			{
				while (_postOnUiActionsQueue.Count > 0)
				{
					internalPostOnUIThread(_postOnUiActionsQueue.Dequeue());
				}
			}
		}

		private void internalPostOnUIThread(Action action)
		{
			_dispatcher.BeginInvoke(action);
		}

		/// <summary>
		/// Registers a non-progress read task that StopStatistics completes; GetWordsCount awaits
		/// it.
		/// </summary>
		private void StartCollectionOfStatistics(WordDocumentStatistics statistics)
		{
			_statistics = statistics;
			var task = new AsyncTask(LocalizersRegistry.Localize("LoadingMessage"), "", false);
			_statisticsTask = task;
			_tasks.AddReadTask(task);
		}

		/// <summary>
		/// Completing _statisticsTask resumes any GetWordsCount waiting on it, and it removes the
		/// read task from the set.
		/// </summary>
		private void StopStatistics()
		{
			PropertyChanged -= CheckStartOfDocumentStatistics;
			if (_statistics != null)
			{
				_statistics.CloseStatistics();
				_statistics = null;
				_statisticsTask.Succeeded();
			}
		}
		#endregion

		/// <summary>
		/// A template opens the same way as a normal file; its extension still sets
		/// _realFileFormat, for example ".dotx".
		/// </summary>
		protected override Task<string> OpenTemplateAsync(String filePath, String tempDir)
		{
			return OpenAsync(filePath, tempDir);
		}

		public TableStylesViewModel TableStylesVM
		{
			get
			{
				return _tableStylesVM;
			}
			set
			{
				SetProperty(ref _tableStylesVM, value, "TableStylesVM");
			}
		}

		/// <summary>
		/// Gets a list with all <see cref="quarefen.wordbe.DocumentStyleInfo"/> items belonging to the current document.
		/// </summary>
		public List<quarefen.wordbe.DocumentStyleInfo> GetAllStyleListItems()
		{
			// Copies every entry reported by allStyleInfoCount, in index order.
			List<quarefen.wordbe.DocumentStyleInfo> styles = new List<quarefen.wordbe.DocumentStyleInfo>();
			var documentStyles = _document.getDocumentStyles();
			for (int index = 0, count = documentStyles.allStyleInfoCount(); index < count; index++)
			{
				styles.Add(documentStyles.allStyleInfo(index));
			}
			return styles;
		}

		/// <summary>
		/// Starts collaboration on the engine document and returns a result with default values.
		/// </summary>
		public MiraLor.ViewModels.Collaboration.CollaborationSyncResult StartCollaboration(String documentId, String revision, String userId, String sessionId, String proxyUrl, int collabModelVersion)
		{
			_document.startCollaborating(documentId, revision, userId, sessionId, proxyUrl, collabModelVersion, new quarefen.wordbe.StringVector());
			return new MiraLor.ViewModels.Collaboration.CollaborationSyncResult();
		}

		public void CloseCollaborationSessionForDocument(String documentId, String revision, String userId, String sessionId, String proxyUrl)
		{
			quarefen.wordbe.WBEWordDocument.closeCollaborationSessionForDocument(documentId, revision, userId, sessionId, proxyUrl, new quarefen.wordbe.StringVector());
		}

		public void DisconnectCollaboration()
		{
			_document?.disconnectCollaboration();
		}

		private MiraLor.ViewModels.Collaboration.CollaborationSyncResult MapResult(quarefen.wordbe.CollaborationSyncResult libResult)
		{
			var result = new MiraLor.ViewModels.Collaboration.CollaborationSyncResult
			{
				Status = libResult.status,
				ServerConnectionState = libResult.serverConnectionState,
				ErrorCode = libResult.errorCode,
				ErrorMessage = libResult.errorMessage,
			};
			return result;
		}

		/// <summary>
		/// Returns null when loading-level commands are blocked. Otherwise it syncs without
		/// applying, applies any pending changes as a change task, and maps the sync result.
		/// </summary>
		public async Task<MiraLor.ViewModels.Collaboration.CollaborationSyncResult> SyncTick()
		{
			if (!CanExecuteCommandWithFlags(CommandTypeFlags.LoadingCommand))
				return null;

			var syncResult = _document.syncWithoutApply();

			if (_document.hasPendingChanges())
			{
				await callAsyncTask(() => { _document.applyPendingChanges(); }, CommandTypeFlags.ChangeCommand,
					"SyncTickAsyncCommand");
			}

			return MapResult(syncResult);
		}


		/// <summary>
		/// Forces the web view for this open and disables page-settings editing afterwards. A
		/// cancelled open ends quietly.
		/// </summary>
		public async Task OpenDocumentInWebView(string path, bool shouldLock)
		{
			LoadIntoView = EView.Web;
			try
			{
				await OpenOrCreateEmptyFileEntry(path);
				this.MainTextViewModel.CanEditPageSettings = false;
			}
			catch (OperationCanceledException) { }
		}

		private async Task OpenOrCreateEmptyFileEntry(string path)
		{
			try
			{
				// An existing path opens as a multisession file; a missing one is created empty.
				// Any failure is logged and shown as a generic error instead of being thrown.
				if (File.Exists(path))
				{
					await base.OpenMultisessionLocalFile(path);
				}
				else
				{
					await CreateEmptyFileEntry(path);
				}
			}
			catch (Exception ex)
			{
				Log.WriteRelease(nameof(WordDocumentViewModel), ex.ToString());
				MiraLor.MSMessageBox.Show(System.Windows.Application.Current.MainWindow,
					LocalizersRegistry.Localize("OSM_GenericErrorMessage"),
					LocalizersRegistry.Localize("ErrorTitle"),
					MiraLor.MSMessageBoxButton.OK,
					MiraLor.MSMessageBoxImage.Error);
			}
		}

		private async Task CreateEmptyFileEntry(string filePath)
		{
			// Creates the folder, opens a new document and saves it at the path with that path's
			// extension.
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			await base.OpenNewFile();
			await base.SaveMultisessionLocalFile(filePath, Path.GetExtension(filePath));
		}

		private void LoadView()
		{
			// Builds the view chosen by LoadIntoView; Page unless OpenDocumentInWebView chose Web.
			switch (LoadIntoView)
			{
				case EView.Page:
					loadPageView();
					break;
				case EView.Web:
					loadWebView();
					break;
			}
		}

		public async Task WaitForActiveTasksToFinish()
		{
			// Awaits whichever task is active until none remains, so tasks started meanwhile are
			// awaited too.
			while (_tasks.HasActiveTask)
			{
				await _tasks.ActiveTask;
			}
		}

		/// <summary>
		/// If all hosted Tasks are cancelable, cancels them and returns true.  
		/// </summary>
		/// <returns>False if a hosted Task can't cancel.</returns>
		public bool TryCancelActiveTasks()
		{
			if (_tasks.AreAllTasksCancelable())
			{
				_tasks.CancelAll();
				return true;
			}
			return false;
		}

		public void UpdatePageBackgroundFromModel(bool notify = true)
		{
			// Points the background view model at the current editor view and re-resolves its last
			// page colour against the current theme. Passing false skips notifications, for use
			// inside the lazy getter.
			PageBackgroundViewModel.EditorView = MainTextViewModel?.Model?.getEditorView();
			PageBackgroundViewModel.PageColor
				.LastColor
				?.UpdateColorFromTheme(WordDocumentThemeViewModel?.Theme);

			if (notify)
			{
				NotifyPropertyChanged(nameof(PageBackgroundViewModel));
				NotifyPropertyChanged(nameof(WordDocumentThemeViewModel));
			}
		}

		private void GenerateAutoShapes()
		{
			// Publishes the active view's auto shapes to the shared shape list; with no active
			// view it publishes null.
			MiraLor.Controls.AllShapes.AutoShapes = ActiveViewModel?.AutoShapes;
		}

		private void UpdateIsModified()
		{
			// IsModified is false whenever there is no document.
			base.IsModified = this._document != null && this._document.isModified();
		}

		internal Task OpenAsyncForTests(String filepath)
		{
			return base.OpenMultisessionLocalFile(filepath);
		}

		internal event TasksStateChanged TasksChanged
		{
			add
			{
				_tasks.TasksChanged += value;
			}
			remove
			{
				_tasks.TasksChanged -= value;
			}
		}

		internal bool HasChangeTask => _tasks.HasChangeTask;

		public void ToggleCommentsSidebarExpanded()
		{
			CommentsSidebarExpanded = !CommentsSidebarExpanded;
		}

		/// <summary>
		/// Reads true only if the user expanded it, the visualization mode is entire_text and the
		/// page view is main. That is why mode and view changes re-announce this property.
		/// </summary>
		public bool CommentsSidebarExpanded
		{
			get
			{
				return _commentsSidebarExpanded &&
					   TrackChangesVisualizationMode == quarefen.wordbe.TrackingVisualMode.entire_text &&
					   MainTextViewModel is WordPagesViewModel;
			}

			set
			{
				SetProperty(ref _commentsSidebarExpanded, value, "CommentsSidebarExpanded");

				// Expanding switches the view to entire-text review and syncs comments with the
				// selection; collapsing stops comment editing and clears the selection.
				if (value)
				{
					PagesViewModel?.DocumentEditorCommands.ReviewRevisionEntireText();
					PagesViewModel?.ThreadedCommentsVM?.OnSelectionChanged();
				}
				else
				{
					PagesViewModel?.
					   ThreadedCommentsVM?.StopEditCommentsAndDeselect();
				}
			}
		}

		private void OpenCommentsSidebarIfThereAreCommentsInDocument()
		{
			// Posted through postOnUiThread, so during a change task the sidebar opens only after
			// that task ends.
			if (PagesViewModel?.CommentsManager?.hasComments() == true)
			{
				postOnUiThread(() =>
				{
					CommentsSidebarExpanded = true;
					PagesViewModel?.ThreadedCommentsVM?.OnSelectionChanged();
				});
			}
		}

		private void ShowTagManagerConfig()
		{
			dialogService.ShowTagManagerConfig();
		}

		public void OnStateChanged(Sequence sequence, EState oldState, EState newState)
		{
			// While a sequence is being captured, shows it as modifiers plus start key, for
			// example "Control + Q"; any other state clears it.
			if (newState == EState.Capturing)
			{
				CurrentShortcutSequence = $"{sequence.Modifiers} + {sequence.StartKey}";
			}
			else
			{
				CurrentShortcutSequence = null;
			}
		}

		public string CurrentShortcutSequence
		{
			get
			{
				return _currentShortcutSequence;
			}
			set
			{
				SetProperty(ref _currentShortcutSequence, value, nameof(CurrentShortcutSequence));
			}
		}
	}
}
