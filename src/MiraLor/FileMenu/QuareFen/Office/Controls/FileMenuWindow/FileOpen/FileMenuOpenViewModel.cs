using System.Windows.Input;
using MiraLor;
using MiraLor.RecentFiles.ViewModels;
using OfficeSuite.Settings;

namespace QuareFen.Office.Controls.FileMenuWindow.FileOpen
{
    /// <summary>
    /// The Open page: the recent files, and a button that lets the user browse for a file. Both
    /// run the main window's Open command, with the file's path or with no parameter to browse.
    /// </summary>
    public class FileMenuOpenViewModel : ViewModelBase, IFileMenuPage
    {
        private readonly FileMenuWindowViewModel _fileMenuWindow;

        public FileMenuOpenViewModel(FileMenuWindowViewModel fileMenuWindow, RecentFilesViewModel recentFiles)
        {
            _fileMenuWindow = fileMenuWindow;
            RecentFiles = recentFiles;
            BrowseCommand = new DelegateCommand(arg => _fileMenuWindow.ExecuteWindowCommand(ApplicationCommands.Open, null));
            OpenRecentFileCommand = new DelegateCommand(
                arg => OpenRecentFile((RecentFileViewModel)arg),
                arg => (arg as RecentFileViewModel)?.Exists == true);
        }

        /// <summary>
        /// Null when the application keeps no recent files.
        /// </summary>
        public RecentFilesViewModel RecentFiles { get; }

        public ICommand BrowseCommand { get; }

        public ICommand OpenRecentFileCommand { get; }

        private void OpenRecentFile(RecentFileViewModel file)
        {
            _fileMenuWindow.RunWindowOperation(windowViewModel => windowViewModel.OpenFile(file.FullPath), "OpenFileFailed");
        }

        public void OnActivated(IFileMenuItemParameters parameters)
        {
            RecentFiles?.Refresh();
        }

        public void OnDeactivated()
        {
        }
    }
}
