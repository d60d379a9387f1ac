using QuareFen.Configuration.LocalStorageSettings;

namespace OfficeSuite.Settings
{
    /// <summary>
    /// Whether the application still asks to become the default for its file types.
    /// </summary>
    [GenerateSettingsRepositoryExtensionMethods("FileAssociationSettings")]
    public interface IFileAssociationSettings
    {
        bool SuppressFileAssociationsPrompt { get; set; }
    }
}
