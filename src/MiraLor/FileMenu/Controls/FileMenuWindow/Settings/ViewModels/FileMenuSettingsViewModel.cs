using System.Collections.ObjectModel;

namespace MiraLor.Controls.FileMenuWindow.Settings.ViewModels
{
    /// <summary>
    /// The settings page of the file menu: the list of options it shows.
    /// </summary>
    public class FileMenuSettingsViewModel
    {
        public FileMenuSettingsViewModel(bool enableUpdateOptions, bool enableReceiveNotificationsOption)
        {
            EnableUpdateOptions = enableUpdateOptions;
            EnableReceiveNotificationsOption = enableReceiveNotificationsOption;
        }

        public bool EnableUpdateOptions { get; }

        public bool EnableReceiveNotificationsOption { get; }

        /// <summary>
        /// Builds the page's options; an application adds its own after the common ones.
        /// </summary>
        protected virtual ObservableCollection<SettingsViewModelBase> GenerateOptions()
        {
            return new ObservableCollection<SettingsViewModelBase>();
        }
    }
}
