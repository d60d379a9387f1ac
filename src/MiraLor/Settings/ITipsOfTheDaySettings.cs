using System.ComponentModel;
using QuareFen.Configuration.LocalStorageSettings;

namespace MiraLor.Settings
{
    /// <summary>
    /// Whether a tip of the day shows when the application starts, and the number of the last one
    /// shown.
    /// </summary>
    [GenerateSettingsRepositoryExtensionMethods("TipsOfTheDaySettings")]
    public interface ITipsOfTheDaySettings
    {
        [DefaultValue(true)]
        bool ShowTipsAtStartup { get; set; }

        int LastTipNumber { get; set; }
    }
}
