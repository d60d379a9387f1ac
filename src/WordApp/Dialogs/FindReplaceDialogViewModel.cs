/*
 * Backs a find and replace dialog: the bound properties hold the search text, replace text and
 * options, and the four commands hand the work to the FindReplaceDialogApp passed in. Find,
 * Replace and Replace All each get a Task back from the app and store it through FindOperation.
 * While a task is stored, IsFindEnabled is false and HasRunningOperation is true. When the task
 * ends, a continuation on the UI synchronization context clears it and raises both properties
 * again, so bound controls update. Cancel goes to the app and changes no state here.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MiraLor;
using System.Threading.Tasks;

namespace WordApp.Dialogs
{
    internal class FindReplaceDialogViewModel : ViewModelBase
    {
        private string _findText;
        private bool _doReplace;
        private string _replaceText;
        private DelegateCommand _findCommand;
		private DelegateCommand _replaceCommand;
		private DelegateCommand _replaceAllCommand;
        private DelegateCommand _cancelFindCommand;
        /// <summary>
        /// The find or replace task in progress, or null when idle; it is set only through
        /// FindOperation, which keeps the derived properties announced.
        /// </summary>
        private Task _currentFindOperation;

        /// <summary>
        /// Names for the computed properties, which have no setter that could raise their own
        /// change.
        /// </summary>
        private static readonly string IsFindEnabledProperty = "IsFindEnabled";
        private static readonly string HasRunningOperationProperty = "HasRunningOperation";
        private static readonly string IsReplaceDisplayedProperty = "IsReplaceDisplayed";

        public FindReplaceDialogViewModel(FindReplaceDialogApp app)
        {
            App = app;
        }
		public BindingList<string>  FindTextItems { get; set; } = new BindingList<string>();
		public BindingList<string> ReplaceTextItems { get; set; } = new BindingList<string>();

        public string FindText
        {
            get
            {
                return _findText;
            }
            set
            {
                if (_findText != value)
                {
                    _findText = value;
                    // IsFindEnabled depends on FindText, so each real change re-evaluates the
                    // bound find button.
                    NotifyPropertyChanged(IsFindEnabledProperty);
                }
            }
        }

        public bool FlagMatchWholeWords { get; set; }

        public bool FlagCaseSensitive { get; set; }

        public bool DoReplace
        {
            get 
            {
                return _doReplace; 
            }
            set 
            {
                if (_doReplace != value)
                {
                    _doReplace = value;
                    NotifyPropertyChanged(IsReplaceDisplayedProperty);
                }
            }
        }

        public bool IsFindEnabled
        {
            get
            {
                // Both conditions must hold: with FindText "abc" and a task still pending, the
                // result is false.
                return !string.IsNullOrEmpty(FindText) && _currentFindOperation == null;
            }
        }

        public bool HasRunningOperation
        {
            get
            {
                return _currentFindOperation != null;
            }
        }

        public Visibility IsReplaceDisplayed
        {
            get
            {
                // Hidden rather than Collapsed keeps the layout space of the replace controls
                // reserved.
                if (!DoReplace)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
            set
            {
            }
        }

        public string ReplaceText
        {
            get
            {
                return _replaceText;
            }
            set
            {
                if (_replaceText != value)
                {
                    _replaceText = value;
                }
            }
        }

        public ICommand FindCommand
        {
            get
            {
                // Created lazily on first get and cached, so every binding receives the same
                // command instance.
                return _findCommand ?? (_findCommand = new DelegateCommand(ExecuteFind));
            }
        }

        public ICommand ReplaceCommand
        {
            get
            {
                return _replaceCommand ?? (_replaceCommand = new DelegateCommand(ExecuteReplace));
            }
        }

        public ICommand ReplaceAllCommand
        {
            get
            {
                return _replaceAllCommand ?? (_replaceAllCommand = new DelegateCommand(ExecuteReplaceAll));
            }
        }

        public ICommand CancelFindCommand
        {
            get
            {
                return _cancelFindCommand ?? (_cancelFindCommand = new DelegateCommand(ExecuteCancelFind));
            }
        }

        private FindReplaceDialogApp App
        {
            get;
            set;
        }

        public void ExecuteFind(object param)
        {
            // Storing the task disables Find until the app's operation completes.
            FindOperation = App.FindNext();
        }

        public void ExecuteReplace(object param)
        {
            // The same app call as Replace All; only the flag differs, false here and true below.
            FindOperation = App.ReplaceNext(false);
        }

        public void ExecuteReplaceAll(object param)
        {
            FindOperation = App.ReplaceNext(true);
        }

        public void ExecuteCancelFind(object param)
        {
            // Running state is not cleared here; it clears when the app's task completes and the
            // continuation runs.
            App.CancelFind();
        }

        private Task FindOperation
        {
            get
            {
                return _currentFindOperation;
            }
            set
            {
                // Assigning null re-enters nothing: the branch below is skipped and only the
                // notifications are raised.
                _currentFindOperation = value;

                if (_currentFindOperation != null)
                {
                    // The continuation runs however the task ends, whether it succeeds, faults or
                    // is cancelled, and uses the context captured at set time, the UI thread when
                    // a command sets it, so the null assignment and its notifications happen
                    // there.
                    _currentFindOperation.ContinueWith(task =>
                    {
                        FindOperation = null;
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
                }

                // Raised on every set, including the null set, so buttons re-enable as soon as the
                // task has ended.
                NotifyPropertyChanged(IsFindEnabledProperty);
                NotifyPropertyChanged(HasRunningOperationProperty);
            }
        }


    }
}
