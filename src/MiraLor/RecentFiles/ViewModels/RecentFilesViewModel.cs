using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MiraLor.RecentFiles.DataFilters;
using MiraLor.RecentFiles.Sources;
using Prism.Events;

namespace MiraLor.RecentFiles.ViewModels
{
    /// <summary>
    /// The recent files shown in the file menu: the current user's files that the application
    /// opens, kept up to date as documents are opened and saved.
    /// </summary>
    public class RecentFilesViewModel : ViewModelBase
    {
        private readonly MSConnect.MSConnect _msConnect;
        private readonly Func<MSConnect.MSConnectUser, RecentFilesService> _serviceFactory;
        private RecentFilesService _service;
        private OfficeWindowViewModel _windowViewModel;
        private OfficeDocumentViewModel _document;

        public RecentFilesViewModel(IEventAggregator messenger, MSConnect.MSConnect msConnect, RecentFileFilter filter, Func<MSConnect.MSConnectUser, RecentFilesService> serviceFactory)
        {
            _msConnect = msConnect;
            Filter = filter;
            _serviceFactory = serviceFactory ?? throw new ArgumentNullException(nameof(serviceFactory));

            // The application's window is made after this list; its documents are followed once
            // it is there.
            MSApplication application = MSApplication.Current;
            if (application != null)
            {
                AttachTo(application.WindowViewModel);
                application.LoadingCompleted += (sender, e) => AttachTo(application.WindowViewModel);
            }

            RemoveCommand = new DelegateCommand(arg => Remove(arg as RecentFileViewModel));
            TogglePinCommand = new DelegateCommand(arg => TogglePin(arg as RecentFileViewModel));
        }

        public RecentFileFilter Filter { get; }

        public ObservableCollection<RecentFileViewModel> RecentFiles { get; } = new ObservableCollection<RecentFileViewModel>();

        public ICommand RemoveCommand { get; }

        public ICommand TogglePinCommand { get; }

        /// <summary>
        /// The service of the user signed in now; made again when another user signs in.
        /// </summary>
        private RecentFilesService Service
        {
            get
            {
                var user = _msConnect?.User;
                if (_service == null || !Equals(_service.User?.Account, user?.Account))
                {
                    _service = _serviceFactory(user);
                }

                return _service;
            }
        }

        /// <summary>
        /// Reads the list again from the settings.
        /// </summary>
        public void Refresh()
        {
            RecentFiles.Clear();
            foreach (RecentFile file in Service.GetRecentFiles())
            {
                RecentFiles.Add(new RecentFileViewModel(file));
            }
        }

        /// <summary>
        /// Puts a file that was opened or saved at the top of the list.
        /// </summary>
        public void AddRecentFile(string path)
        {
            if (Filter != null && !Filter.IsSupported(path))
            {
                return;
            }

            Service.AddOrUpdate(path);
            Refresh();
        }

        /// <summary>
        /// Follows the window's documents: each document opened from a file, and each file a
        /// document is saved to, goes to the top of the list.
        /// </summary>
        private void AttachTo(OfficeWindowViewModel windowViewModel)
        {
            if (windowViewModel == null || windowViewModel == _windowViewModel)
            {
                return;
            }

            _windowViewModel = windowViewModel;
            _windowViewModel.DocumentChanged += (sender, e) => OnDocumentChanged();
            OnDocumentChanged();
        }

        private void OnDocumentChanged()
        {
            if (_document != null)
            {
                _document.Saved -= Document_Saved;
            }

            _document = _windowViewModel.Document;
            if (_document != null)
            {
                _document.Saved += Document_Saved;
                AddDocumentFile();
            }
        }

        private void Document_Saved(object sender, EventArgs e)
        {
            AddDocumentFile();
        }

        private void AddDocumentFile()
        {
            if (_document != null && !_document.IsNewFile && !string.IsNullOrEmpty(_document.LocalFilePath))
            {
                AddRecentFile(_document.LocalFilePath);
            }
        }

        private void Remove(RecentFileViewModel file)
        {
            if (file != null)
            {
                Service.Remove(file.FullPath);
                Refresh();
            }
        }

        private void TogglePin(RecentFileViewModel file)
        {
            if (file != null)
            {
                Service.SetPinned(file.FullPath, !file.IsPinned);
                Refresh();
            }
        }
    }
}
