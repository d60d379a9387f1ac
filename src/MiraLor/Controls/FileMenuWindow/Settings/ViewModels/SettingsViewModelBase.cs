namespace MiraLor.Controls.FileMenuWindow.Settings.ViewModels
{
    /// <summary>
    /// One entry of the file menu's settings page.
    /// </summary>
    public abstract class SettingsViewModelBase : ViewModelBase
    {
    }
}
