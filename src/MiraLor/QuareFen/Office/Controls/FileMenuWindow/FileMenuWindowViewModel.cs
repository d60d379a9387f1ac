using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MiraLor;
using OfficeSuite.Settings;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// The file menu window: its list of pages, the page shown beside it, and the back command
    /// that closes the menu.
    /// </summary>
    public class FileMenuWindowViewModel : ViewModelBase
    {
        private readonly IFileMenuItemsFactory _fileMenuItemsFactory;
        private ObservableCollection<FileMenuItemViewModel> _items;
        private FileMenuItemViewModel _selectedItem;
        private bool _isBackCommandEnabled = true;

        public FileMenuWindowViewModel(IFileMenuItemsFactory fileMenuItemsFactory, bool showBackButton)
        {
            _fileMenuItemsFactory = fileMenuItemsFactory ?? throw new ArgumentNullException(nameof(fileMenuItemsFactory));
            ShowBackButton = showBackButton;
            BackCommand = new DelegateCommand(arg => RequestClose(), arg => IsBackCommandEnabled);
            SelectItemCommand = new DelegateCommand(arg => SelectItem(arg as FileMenuItemViewModel));
        }

        /// <summary>
        /// Raised when the menu asks to be closed (back, or after an action).
        /// </summary>
        public event EventHandler CloseRequested;

        public bool ShowBackButton { get; }

        public ICommand BackCommand { get; }

        /// <summary>
        /// Shows the page passed as parameter, or runs it when it is an action.
        /// </summary>
        public ICommand SelectItemCommand { get; }

        /// <summary>
        /// The menu's entries, made on first use.
        /// </summary>
        public ObservableCollection<FileMenuItemViewModel> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new ObservableCollection<FileMenuItemViewModel>(_fileMenuItemsFactory.CreateFileMenuItems(this));
                    foreach (var item in _items)
                    {
                        item.FileMenuWindow = this;
                    }
                }

                return _items;
            }
        }

        /// <summary>
        /// The page shown; null while none is.
        /// </summary>
        public FileMenuItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            private set
            {
                if (_selectedItem == value)
                {
                    return;
                }

                if (_selectedItem != null)
                {
                    _selectedItem.IsSelected = false;
                    _selectedItem.OnDeactivated();
                }

                _selectedItem = value;
                if (_selectedItem != null)
                {
                    _selectedItem.IsSelected = true;
                }

                NotifyPropertyChanged();
            }
        }

        public bool IsBackCommandEnabled
        {
            get { return _isBackCommandEnabled; }
            private set
            {
                if (SetProperty(ref _isBackCommandEnabled, value))
                {
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        /// <summary>
        /// Shows the named page (the first enabled one for an unknown or empty name). With
        /// disableBackCommand the user cannot leave the menu by going back, as when the
        /// application starts without a document.
        /// </summary>
        public void ActivateFileMenu(string selectedMenu, bool disableBackCommand, IFileMenuItemParameters parameters)
        {
            IsBackCommandEnabled = !disableBackCommand;
            foreach (var item in Items)
            {
                item.RefreshIsEnabled();
            }

            FileMenuItemViewModel page = Items.FirstOrDefault(item => !item.IsAction && item.IsEnabled && string.Equals(item.Name, selectedMenu, StringComparison.OrdinalIgnoreCase))
                ?? Items.FirstOrDefault(item => !item.IsAction && item.IsEnabled);

            // The page is shown again even when it is the one already shown, so it re-reads the
            // document.
            SelectedItem = null;
            SelectedItem = page;
            page?.OnActivated(parameters);
        }

        /// <summary>
        /// The menu was closed: the page shown is left.
        /// </summary>
        public void OnFileMenuDeactivated()
        {
            SelectedItem = null;
        }

        /// <summary>
        /// Asks the window to close the menu.
        /// </summary>
        public void RequestClose()
        {
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs a window command (New, Open, Save ...) on the main window, where the application
        /// handles it, and closes the menu when it ran.
        /// </summary>
        public bool ExecuteWindowCommand(RoutedCommand command, object parameter)
        {
            IInputElement target = Application.Current?.MainWindow;
            if (command == null || !command.CanExecute(parameter, target))
            {
                return false;
            }

            RequestClose();
            command.Execute(parameter, target);
            return true;
        }

        /// <summary>
        /// Closes the menu and runs a file operation of the main window's view model; a failure
        /// is shown to the user with the message of the key.
        /// </summary>
        public async void RunWindowOperation(Func<OfficeWindowViewModel, Task> operation, string messageKey)
        {
            OfficeWindowViewModel windowViewModel = MSApplication.Current?.WindowViewModel;
            if (windowViewModel == null)
            {
                return;
            }

            RequestClose();
            try
            {
                await operation(windowViewModel);
            }
            catch (Exception ex)
            {
                MSWindow.ShowErrorForException(Application.Current?.MainWindow, ex, messageKey, null);
            }
        }

        private void SelectItem(FileMenuItemViewModel item)
        {
            if (item == null || !item.IsEnabled)
            {
                return;
            }

            if (item.IsAction)
            {
                item.Execute();
                return;
            }

            SelectedItem = item;
            item.OnActivated(null);
        }
    }
}
