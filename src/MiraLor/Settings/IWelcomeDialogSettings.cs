using QuareFen.Configuration.LocalStorageSettings;

namespace MiraLor.Settings
{
    /// <summary>
    /// Whether the welcome screen has been shown; it shows on the first start only.
    /// </summary>
    [GenerateSettingsRepositoryExtensionMethods("WelcomeDialogSettings")]
    public interface IWelcomeDialogSettings
    {
        bool WelcomeDialogShown { get; set; }
    }
}
