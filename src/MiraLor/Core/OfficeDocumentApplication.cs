namespace MiraLor
{
    /// <summary>
    /// An application that edits one kind of office document, with its module settings file.
    /// </summary>
    public abstract class OfficeDocumentApplication : MSApplication
    {
        protected OfficeDocumentApplication(string jsonModuleSettingsPath, string moduleName)
        {
            JsonModuleSettingsPath = jsonModuleSettingsPath;
            ModuleName = moduleName;
        }

        /// <summary>
        /// The JSON file that keeps the module's settings.
        /// </summary>
        public string JsonModuleSettingsPath { get; }
    }
}
