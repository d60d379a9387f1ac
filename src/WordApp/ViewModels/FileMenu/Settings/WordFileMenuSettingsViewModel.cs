/*
 * Extends the shared file-menu settings with a Word-specific entry. The base options come first,
 * followed by a separator and then the reset-defaults action at the end.
 */
using System.Collections.ObjectModel;
using MiraLor.Controls.FileMenuWindow.Settings.ViewModels;

namespace WordApp.ViewModels.FileMenu.Settings
{
    public class WordFileMenuSettingsViewModel : FileMenuSettingsViewModel
    {
        public WordFileMenuSettingsViewModel(bool enableUpdateOptions, bool enableReceiveNotificationsOption) : base(enableUpdateOptions, enableReceiveNotificationsOption)
        {

        }

        protected override ObservableCollection<SettingsViewModelBase> GenerateOptions()
        {
            // The base list is kept and appended to, so the shared options stay in the order the
            // base class produces.
            ObservableCollection<SettingsViewModelBase> options = base.GenerateOptions();
            options.Add(new SeparatorViewModel());
            options.Add(new ResetDefaultsViewModel());
            return options;
        }
    }
}
