namespace MiraLor.Controls.FileMenuWindow.Settings.ViewModels
{
    /// <summary>
    /// A line between two groups of settings entries.
    /// </summary>
    public class SeparatorViewModel : SettingsViewModelBase
    {
    }
}
