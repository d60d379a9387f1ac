using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// View model of the find and replace dialog (both tabs): the pattern and the replacement with their
    /// histories, the search options and the commands. The commands run through the adapter, which talks to
    /// the document; at most one operation runs at a time, and find and replace stay disabled until it ends.
    /// </summary>
    public class ReplaceControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Longest pattern shown as is in messages; a longer one is cut and ends with an ellipsis.
        /// </summary>
        public const int MaxTruncatedFindTextLength = 50;

        private readonly IReplaceControlAdapter _adapter;

        private string _findText = string.Empty;
        private string _replaceText = string.Empty;
        private bool _flagCaseSensitive;
        private bool _flagMatchWholeWords;
        private bool _flagSearchInSelection;
        private bool _isSearchInSelectionEnabled = true;
        private bool _isSearchOptionsCollapsed;
        private Task _currentOperation;

        private DelegateCommand _findNextCommand;
        private DelegateCommand _findPrevCommand;
        private DelegateCommand _replaceCommand;
        private DelegateCommand _replaceAllCommand;
        private DelegateCommand _cancelCommand;

        public ReplaceControlViewModel(IReplaceControlAdapter adapter)
        {
            _adapter = adapter ?? throw new ArgumentNullException(nameof(adapter));
            _adapter.CanFindChanged += OnCanFindChanged;
            _adapter.CanReplaceChanged += OnCanReplaceChanged;
        }

        /// <summary>
        /// Raised after <see cref="FlagSearchInSelection"/> changed value.
        /// </summary>
        public event Action FlagSearchInSelectionChanged;

        /// <summary>
        /// Patterns searched before, the latest first.
        /// </summary>
        public BindingList<string> FindTextItems { get; } = new BindingList<string>();

        /// <summary>
        /// Replacements used before, the latest first.
        /// </summary>
        public BindingList<string> ReplaceTextItems { get; } = new BindingList<string>();

        public string FindText
        {
            get { return _findText; }
            set
            {
                if (_findText != value)
                {
                    _findText = value;
                    NotifyPropertyChanged(nameof(FindText));
                    NotifyPropertyChanged(nameof(FindTextTruncated));
                    NotifyCanRunChanged();
                }
            }
        }

        /// <summary>
        /// The pattern as messages show it: at most <see cref="MaxTruncatedFindTextLength"/> characters.
        /// </summary>
        public string FindTextTruncated
        {
            get
            {
                string text = _findText ?? string.Empty;
                if (text.Length <= MaxTruncatedFindTextLength)
                {
                    return text;
                }

                return text.Substring(0, MaxTruncatedFindTextLength) + "...";
            }
        }

        public string ReplaceText
        {
            get { return _replaceText; }
            set
            {
                if (_replaceText != value)
                {
                    _replaceText = value;
                    NotifyPropertyChanged(nameof(ReplaceText));
                }
            }
        }

        public bool FlagCaseSensitive
        {
            get { return _flagCaseSensitive; }
            set
            {
                if (_flagCaseSensitive != value)
                {
                    _flagCaseSensitive = value;
                    NotifyPropertyChanged(nameof(FlagCaseSensitive));
                }
            }
        }

        public bool FlagMatchWholeWords
        {
            get { return _flagMatchWholeWords; }
            set
            {
                if (_flagMatchWholeWords != value)
                {
                    _flagMatchWholeWords = value;
                    NotifyPropertyChanged(nameof(FlagMatchWholeWords));
                }
            }
        }

        /// <summary>
        /// Limits the search to the selection the dialog started with.
        /// </summary>
        public bool FlagSearchInSelection
        {
            get { return _flagSearchInSelection; }
            set
            {
                if (_flagSearchInSelection != value)
                {
                    _flagSearchInSelection = value;
                    NotifyPropertyChanged(nameof(FlagSearchInSelection));
                    FlagSearchInSelectionChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Whether the search-in-selection option is offered (there is a selection to search in).
        /// </summary>
        public bool IsSearchInSelectionEnabled
        {
            get { return _isSearchInSelectionEnabled; }
            set
            {
                if (_isSearchInSelectionEnabled != value)
                {
                    _isSearchInSelectionEnabled = value;
                    NotifyPropertyChanged(nameof(IsSearchInSelectionEnabled));
                }
            }
        }

        public bool IsSearchOptionsCollapsed
        {
            get { return _isSearchOptionsCollapsed; }
            set
            {
                if (_isSearchOptionsCollapsed != value)
                {
                    _isSearchOptionsCollapsed = value;
                    NotifyPropertyChanged(nameof(IsSearchOptionsCollapsed));
                }
            }
        }

        /// <summary>
        /// True while a find or replace started here has not ended.
        /// </summary>
        public bool HasRunningOperation => _currentOperation != null;

        /// <summary>
        /// A pattern is set, the document can be searched and nothing is running.
        /// </summary>
        public bool IsFindEnabled => !string.IsNullOrEmpty(_findText) && _adapter.CanFind && _currentOperation == null;

        /// <summary>
        /// Find is possible and the document can be edited.
        /// </summary>
        public bool IsReplaceEnabled => IsFindEnabled && _adapter.CanReplace;

        public ICommand FindNextCommand =>
            _findNextCommand ?? (_findNextCommand = new DelegateCommand(p => Run(_adapter.FindNext), p => IsFindEnabled));

        public ICommand FindPrevCommand =>
            _findPrevCommand ?? (_findPrevCommand = new DelegateCommand(p => Run(_adapter.FindPrev), p => IsFindEnabled));

        public ICommand ReplaceCommand =>
            _replaceCommand ?? (_replaceCommand = new DelegateCommand(p => Run(_adapter.ReplaceNext), p => IsReplaceEnabled));

        public ICommand ReplaceAllCommand =>
            _replaceAllCommand ?? (_replaceAllCommand = new DelegateCommand(p => Run(_adapter.ReplaceAll), p => IsReplaceEnabled));

        /// <summary>
        /// Stops the running operation; the operation itself then ends and re-enables the commands.
        /// </summary>
        public ICommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(p => _adapter.CancelFind(), p => HasRunningOperation));

        /// <summary>
        /// Starts an operation unless one is running; a null task (nothing to search) leaves the state as is.
        /// </summary>
        private void Run(Func<Task> operation)
        {
            if (_currentOperation != null)
            {
                return;
            }

            Task task = operation();
            if (task == null || task.IsCompleted)
            {
                return;
            }

            _currentOperation = task;
            NotifyCanRunChanged();

            // Continues on the caller's (UI) context, so the state change reaches the bindings there.
            var scheduler = System.Threading.SynchronizationContext.Current != null
                ? TaskScheduler.FromCurrentSynchronizationContext()
                : TaskScheduler.Current;
            task.ContinueWith(t =>
            {
                if (_currentOperation == t)
                {
                    _currentOperation = null;
                    NotifyCanRunChanged();
                }
            }, scheduler);
        }

        private void OnCanFindChanged()
        {
            NotifyCanRunChanged();
        }

        private void OnCanReplaceChanged()
        {
            NotifyPropertyChanged(nameof(IsReplaceEnabled));
            CommandManager.InvalidateRequerySuggested();
        }

        private void NotifyCanRunChanged()
        {
            NotifyPropertyChanged(nameof(HasRunningOperation));
            NotifyPropertyChanged(nameof(IsFindEnabled));
            NotifyPropertyChanged(nameof(IsReplaceEnabled));
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
