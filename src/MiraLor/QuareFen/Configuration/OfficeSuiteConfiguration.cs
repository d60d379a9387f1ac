namespace QuareFen.Configuration
{
    /// <summary>
    /// The running application's configuration stores.
    /// </summary>
    public static class OfficeSuiteConfiguration
    {
        /// <summary>
        /// The module settings; their file is the one the application names at start.
        /// </summary>
        public static ModuleConfiguration Module { get; private set; }

        /// <summary>
        /// Uses the given file for the module settings from now on.
        /// </summary>
        public static void Load(string moduleSettingsFilePath)
        {
            Module = new ModuleConfiguration(moduleSettingsFilePath);
        }
    }
}
