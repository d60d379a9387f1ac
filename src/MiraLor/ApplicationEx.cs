using System.IO;
using OfficeSuite;

namespace MiraLor
{
    /// <summary>
    /// Folders of the running application.
    /// </summary>
    public static class ApplicationEx
    {
        /// <summary>
        /// The folder that keeps the user's data of the running application (its module's folder
        /// under the suite's application data); created on first use.
        /// </summary>
        public static string ConfigurationUserDataPath
        {
            get
            {
                string path = Path.Combine(PathConstants.ApplicationDataDirectory, MSApplication.ModuleName ?? "Common");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
