using QuareFen.Configuration.LocalStorageSettings;

namespace MiraLor.Controls
{
    /// <summary>
    /// The ink brushes the user keeps between sessions.
    /// </summary>
    [GenerateSettingsRepositoryExtensionMethods("InkSettings")]
    public interface IInkSettings
    {
        /// <summary>
        /// The brushes per brush type (a dictionary of <see cref="PersistedInkBrush"/> lists), as JSON.
        /// </summary>
        string Brushes { get; set; }
    }
}
