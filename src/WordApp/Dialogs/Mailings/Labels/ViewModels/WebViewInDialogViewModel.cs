using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using MiraLor;
using MiraLor.ViewModels;
using MiraLor.ViewModels.Collaboration;

namespace WordApp.Dialogs.Mailings.Labels.ViewModels
{
    /// <summary>
    /// A small document edited inside a dialog (the content of a label, the return address). The
    /// document at FilePath is opened, or created empty, in a web view; Submit saves it back to
    /// FilePath and reports the path, Cancel leaves it unsaved. Disposing closes the document.
    /// </summary>
    public abstract class WebViewInDialogViewModel : ViewModelBase, IDisposable
    {
        private ICommand _submitCommand;
        private ICommand _cancelCommand;
        private bool _disposed;

        protected WebViewInDialogViewModel(string filePath, string title, string submitButtonText)
        {
            FilePath = filePath;
            Title = title;
            SubmitButtonText = submitButtonText;
            DocumentViewModel = new WordDocumentViewModel(
                new DocumentViewModelDependencies(new DocumentDialogService(), new CollaborationManager(null)), false);
            DocumentViewModel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "ActiveViewModel")
                {
                    NotifyPropertyChanged(nameof(WebViewModel));
                }
            };
            Loading = DocumentViewModel.OpenDocumentInWebView(filePath, false);
        }

        /// <summary>Raised with FilePath once the document has been saved there.</summary>
        public event Action<string> Submitted;

        /// <summary>Raised after Submitted, when the dialog may close.</summary>
        public event Action SaveCompleted;

        /// <summary>Raised when the user gives the editing up.</summary>
        public event Action Canceled;

        /// <summary>The file the document is read from and saved to.</summary>
        public string FilePath { get; }

        public string Title { get; }

        /// <summary>The label of the button that saves the document.</summary>
        public string SubmitButtonText { get; }

        /// <summary>The document edited in the dialog.</summary>
        public WordDocumentViewModel DocumentViewModel { get; }

        /// <summary>The web view of the document, shown in the dialog.</summary>
        public WordBasePresenterViewModel WebViewModel => DocumentViewModel.ActiveViewModel;

        /// <summary>The opening of the document, completed once it is shown.</summary>
        public Task Loading { get; }

        /// <summary>
        /// False while a change of the document is running; the dialog stays open until it ends.
        /// </summary>
        public bool CanExecuteChangeCommand => DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand);

        public ICommand SubmitCommand => _submitCommand ?? (_submitCommand = new DelegateCommand(async _ => await SubmitAsync()));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(_ => Canceled?.Invoke()));

        /// <summary>
        /// Waits for the document to be open, saves it to FilePath in the format of its
        /// extension, then raises Submitted and SaveCompleted.
        /// </summary>
        public async Task SubmitAsync()
        {
            await Loading;
            await DocumentViewModel.WaitForActiveTasksToFinish();
            await DocumentViewModel.SaveMultisessionLocalFile(FilePath, Path.GetExtension(FilePath));
            Submitted?.Invoke(FilePath);
            SaveCompleted?.Invoke();
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            DocumentViewModel.CloseDocumentFile();
        }
    }
}
