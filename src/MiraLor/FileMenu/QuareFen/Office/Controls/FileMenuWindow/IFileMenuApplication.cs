using MiraLor;
using MiraLor.Controls.FileMenuWindow.Settings.ViewModels;
using MiraLor.RecentFiles.ViewModels;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// What the file menu needs of the application it belongs to: the recent files, the maker of
    /// its print and export panels, and its settings page.
    /// </summary>
    public interface IFileMenuApplication
    {
        RecentFilesViewModel RecentFilesViewModel { get; }

        MSFactoryCreater FactoryCreater { get; }

        FileMenuSettingsViewModel GetFileMenuSettings(bool enableUpdateOptions, bool enableReceiveNotificationsOption);
    }
}
