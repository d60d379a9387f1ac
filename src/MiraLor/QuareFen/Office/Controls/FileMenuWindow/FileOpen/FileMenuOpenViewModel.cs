using System.Collections.Generic;
using System.Windows.Input;
using MiraLor;
using MiraLor.RecentFiles.ViewModels;
using OfficeSuite.Settings;
using QuareFen.Office.Services;

namespace QuareFen.Office.Controls.FileMenuWindow.FileOpen
{
    /// <summary>
    /// The Open page: the documents a stopped session left to recover, the recent files, and a
    /// button that lets the user browse for a file. The last two run the main window's Open
    /// command, with the file's path or with no parameter to browse; a document picked to recover
    /// is recovered by the main window's view model.
    /// </summary>
    public class FileMenuOpenViewModel : ViewModelBase, IFileMenuPage
    {
        private readonly FileMenuWindowViewModel _fileMenuWindow;
        private readonly IRecoveryFilesManager _recoveryFilesManager;
        private IList<RecoveryFile> _recoveryFiles;

        public FileMenuOpenViewModel(FileMenuWindowViewModel fileMenuWindow, RecentFilesViewModel recentFiles, IRecoveryFilesManager recoveryFilesManager)
        {
            _fileMenuWindow = fileMenuWindow;
            RecentFiles = recentFiles;
            _recoveryFilesManager = recoveryFilesManager;
            RecoverFileCommand = new DelegateCommand(arg => RecoverFile((RecoveryFile)arg));
            BrowseCommand = new DelegateCommand(arg => _fileMenuWindow.ExecuteWindowCommand(ApplicationCommands.Open, null));
            OpenRecentFileCommand = new DelegateCommand(
                arg => OpenRecentFile((RecentFileViewModel)arg),
                arg => (arg as RecentFileViewModel)?.Exists == true);
        }

        /// <summary>
        /// Null when the application keeps no recent files.
        /// </summary>
        public RecentFilesViewModel RecentFiles { get; }

        /// <summary>
        /// The documents to recover, found each time the page is shown.
        /// </summary>
        public IList<RecoveryFile> RecoveryFiles
        {
            get { return _recoveryFiles; }
            private set { SetProperty(ref _recoveryFiles, value); }
        }

        public ICommand BrowseCommand { get; }

        public ICommand RecoverFileCommand { get; }

        public ICommand OpenRecentFileCommand { get; }

        private void OpenRecentFile(RecentFileViewModel file)
        {
            _fileMenuWindow.RunWindowOperation(windowViewModel => windowViewModel.OpenFile(file.FullPath), "OpenFileFailed");
        }

        private void RecoverFile(RecoveryFile file)
        {
            _fileMenuWindow.RunWindowOperation(windowViewModel => windowViewModel.RecoverFile(file.FilePath, file.Folder), "OpenFileFailed");
        }

        public void OnActivated(IFileMenuItemParameters parameters)
        {
            RecentFiles?.Refresh();
            RecoveryFiles = _recoveryFilesManager.FindRecoveryFiles(OfficeDocumentViewModel.TempRoot);
        }

        public void OnDeactivated()
        {
        }
    }
}
