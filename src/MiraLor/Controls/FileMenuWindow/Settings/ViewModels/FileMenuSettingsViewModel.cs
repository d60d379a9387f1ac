using System.Collections.ObjectModel;

namespace MiraLor.Controls.FileMenuWindow.Settings.ViewModels
{
    /// <summary>
    /// The settings page of the file menu: the list of options it shows.
    /// </summary>
    public class FileMenuSettingsViewModel : ViewModelBase
    {
        private ObservableCollection<SettingsViewModelBase> _options;

        public FileMenuSettingsViewModel(bool enableUpdateOptions, bool enableReceiveNotificationsOption)
        {
            EnableUpdateOptions = enableUpdateOptions;
            EnableReceiveNotificationsOption = enableReceiveNotificationsOption;
        }

        /// <summary>
        /// Whether the page offers the self-update options.
        /// </summary>
        public bool EnableUpdateOptions { get; }

        /// <summary>
        /// Whether the page offers the option to receive notifications.
        /// </summary>
        public bool EnableReceiveNotificationsOption { get; }

        /// <summary>
        /// The page's options, made on first use.
        /// </summary>
        public ObservableCollection<SettingsViewModelBase> Options => _options ?? (_options = GenerateOptions());

        /// <summary>
        /// Builds the page's options; an application adds its own after the common ones.
        /// </summary>
        protected virtual ObservableCollection<SettingsViewModelBase> GenerateOptions()
        {
            return new ObservableCollection<SettingsViewModelBase>();
        }
    }
}
