/*
 * Bookmark naming dialog that is its own data context: the typed name is trimmed and checked
 * against the editor view reached through the given view model, and that check decides both OK's
 * enabled state and whether OK closes the dialog.
 */
using System.ComponentModel;
using System.Windows;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for InsertBookmarkDialog.xaml
    /// </summary>
    public partial class InsertBookmarkDialog : DialogWindow, INotifyPropertyChanged
    {
		/// <summary>
		/// Used only to reach the editor view that checks whether a name is allowed.
		/// </summary>
		private readonly WordBasePresenterViewModel _viewModel;
		private string _bookmarkName = null;
		private WordBasePresenterViewModel _textViewModel = null;

		public InsertBookmarkDialog(WordBasePresenterViewModel viewModel)
        {
            InitializeComponent();

            DataContext = this;

			_viewModel = viewModel;
		}
		public string BookmarkName 
		{ 
			get 
			{ 
				return _bookmarkName; 
			} 
			set 
			{ 
				// Every set, even with the same value, makes bindings query IsOKEnabled again.
				_bookmarkName = value;
				NotifyPropertyChanged("IsOKEnabled");
			}
		}

		/// <summary>
		/// Null stays null, and the check below treats it like an empty name.
		/// </summary>
		public string TrimmedBookmarkName => BookmarkName?.Trim();

		public object TextViewModel 
		{
			get 
			{ 
				return _textViewModel; 
			}
			set 
			{ 
				_textViewModel = value as WordBasePresenterViewModel;
			}
		}

		public bool IsOKEnabled 
		{ 
			get 
			{ 
				// Any missing link in the chain yields false; "  intro " is checked as "intro",
				// and an all-space name trims to empty and fails.
				if (!string.IsNullOrEmpty(TrimmedBookmarkName) && _viewModel?.Model?.getEditorView()?.isValidBookmarkName(TrimmedBookmarkName) == true)
					return true;

				return false; 
			} 
		}

		/// <summary>
		/// Because this class lists INotifyPropertyChanged itself, bindings subscribe to this
		/// event, which NotifyPropertyChanged raises.
		/// </summary>
		public new event PropertyChangedEventHandler PropertyChanged;
		protected void NotifyPropertyChanged(string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

        private void xCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
			// Checks again, so an invalid name leaves the dialog open.
			if (IsOKEnabled)
			{
				DialogResult = true; 
			}
		}
    }
}
