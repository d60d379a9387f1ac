/*
 * Application settings for the ruler, table grid lines, the last custom margin and page size, and
 * dialog proofing options stored as raw bytes.
 */
using System.ComponentModel;

using QuareFen.Configuration.LocalStorageSettings;

namespace WordApp.Settings;

[GenerateSettingsRepositoryExtensionMethods("DocumentsApplicationSettings")]
internal interface IApplicationSettings
{
    /// <summary>
    /// The ruler is shown by default.
    /// </summary>
    [DefaultValue(true)]
    bool ShowRuler { get; set; }

    bool ShowTableGridLines { get; set; }

    string LastCustomMarginInvariant { get; set; }

    string LastCustomMargin { get; set; }

    string LastCustomPageSize { get; set; }

    byte[] DialogProofOptionsSettings { get; set; }
}
