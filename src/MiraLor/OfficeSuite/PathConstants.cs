using System;
using System.IO;

namespace OfficeSuite
{
    /// <summary>
    /// Where the suite keeps its files: everything lives under the user's local application data.
    /// </summary>
    public static class PathConstants
    {
        /// <summary>
        /// The environment variable that, when set, names the folder used instead of the one in
        /// the user's local application data (for portable installations and tests).
        /// </summary>
        public const string DataDirectoryVariable = "OFFICESUITE_DATA_DIR";

        /// <summary>
        /// The suite's folder in the user's local application data, or the folder the
        /// OFFICESUITE_DATA_DIR environment variable names.
        /// </summary>
        public static string ApplicationDataDirectory { get; } =
            Environment.GetEnvironmentVariable(DataDirectoryVariable) is string directory && directory.Length > 0
                ? Path.GetFullPath(directory)
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OfficeSuite");

        /// <summary>
        /// The documents application's own folder.
        /// </summary>
        public static string DocumentsDataDirectory { get; } = Path.Combine(ApplicationDataDirectory, "Documents");

        /// <summary>
        /// The JSON module settings of the documents application.
        /// </summary>
        public static string DocumentsSettingFile { get; } = Path.Combine(DocumentsDataDirectory, "settings.json");

        /// <summary>
        /// The settings store of the documents application in older versions; read by migrations.
        /// </summary>
        public static string DocumentsSettingDataFile { get; } = Path.Combine(DocumentsDataDirectory, "settings.dat");

        /// <summary>
        /// The settings store shared by the suite's applications in older versions; read by
        /// migrations.
        /// </summary>
        public static string SharedSettingDataFile { get; } = Path.Combine(ApplicationDataDirectory, "settings.dat");

        /// <summary>
        /// The settings shared by the suite's applications.
        /// </summary>
        public static string SharedSettingsFile { get; } = Path.Combine(ApplicationDataDirectory, "shared-settings.json");
    }
}
