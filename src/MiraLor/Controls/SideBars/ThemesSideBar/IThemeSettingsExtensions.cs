using QuareFen.Configuration.LocalStorageSettings;

namespace MiraLor.Controls.SideBars.ThemesSideBar
{
    /// <summary>
    /// Typed access to the theme settings of a repository.
    /// </summary>
    public static class IThemeSettingsExtensions
    {
        public static T Read<T>(ISettingsRepository repository) where T : class, IThemeSettings
        {
            return repository.Read<T>();
        }

        public static void Write(ISettingsRepository repository, IThemeSettings settings)
        {
            repository.Write(settings);
        }
    }
}
