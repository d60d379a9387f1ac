/*
 * Lets the user refresh tables of contents, either only their page numbers or their whole content,
 * across the document or within TextRange. The window is its own binding source. PageNumbersOnly
 * and WholeDocument are two opposite views of one flag, and each change raises notifications for
 * both so that bound controls stay in step.
 */
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using quarefen;
using quarefen.wordbe;
using QuareFen.Wpf.Dialogs;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for UpdateTOCDialog.xaml
    /// </summary>
    public partial class UpdateTOCDialog : DialogWindow, INotifyPropertyChanged
    {
        TDTextRange _textRange = new TDTextRange();

        public TDTextRange TextRange
        {
            get => _textRange;
            set => _textRange = value;
        }

        private readonly WordBasePresenterViewModel _viewModel;
        /// <summary>
        /// The single backing flag for both properties; the constructor sets it to true, so page
        /// numbers only is the initial choice.
        /// </summary>
        private bool _pageNumbersOnly = false;
        private WordBasePresenterViewModel _textViewModel;

        public UpdateTOCDialog(WordBasePresenterViewModel viewModel)
        {
            InitializeComponent();
            DataContext = this;
            _viewModel = viewModel;
            SetPageNumbersOnly(true);
        }

        private void SetPageNumbersOnly(bool pagenumbersOnly)
        {
            _pageNumbersOnly = pagenumbersOnly;
            NotifyPropertyChanged("PageNumbersOnly");
            NotifyPropertyChanged("WholeDocument");
        }

        public bool PageNumbersOnly
        {
            get => _pageNumbersOnly;
            set => SetPageNumbersOnly(value);
        }

        public bool WholeDocument
        {
            get => !_pageNumbersOnly;
            set => SetPageNumbersOnly(!value);
        }

        public object TextViewModel
        {
            get => _textViewModel;
            // Any value that is not a WordBasePresenterViewModel is stored as null by the as cast.
            set => _textViewModel = value as WordBasePresenterViewModel;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            EditorView evm = _viewModel?.Model?.getEditorView();
            // An empty TextRange updates every table of contents in the editor view, while a
            // non-empty one limits the update to that range.
            if (TextRange.isEmpty())
                evm?.updateAllTOC(PageNumbersOnly);
            else
                evm?.updateTOCInRange(TextRange, PageNumbersOnly);
            _viewModel.MakeSelectionVisible(false);
            DialogResult = true;
        }

        #region Notify property changed
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
