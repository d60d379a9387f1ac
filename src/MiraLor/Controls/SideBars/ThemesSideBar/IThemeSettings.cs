using QuareFen.Configuration.LocalStorageSettings;

namespace MiraLor.Controls.SideBars.ThemesSideBar
{
    /// <summary>
    /// What the themes sidebar keeps between sessions: the theme files the user added and the colour
    /// and font sets the user saved.
    /// </summary>
    [GenerateSettingsRepositoryExtensionMethods("ThemeSettings")]
    public interface IThemeSettings
    {
        /// <summary>
        /// The paths of the theme files the user added, as a JSON list.
        /// </summary>
        string CustomThemes { get; set; }

        /// <summary>
        /// The saved colour sets (a list of <see cref="ThemeColorSetSettings"/>), serialized.
        /// </summary>
        byte[] SavedThemeColorSets { get; set; }

        /// <summary>
        /// The saved font sets (a list of <see cref="ThemeFontSetSettings"/>), serialized.
        /// </summary>
        byte[] SavedThemeFontsSets { get; set; }
    }
}
