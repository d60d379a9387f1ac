using System;
using System.Windows;

namespace MiraLor
{
    /// <summary>
    /// An application of the suite: its name, icon and identity, its main window and view model.
    /// </summary>
    public abstract class MSApplication : Application
    {
        public static new MSApplication Current => Application.Current as MSApplication;

        public static MSApplication CurrentMSApp => Current;

        public static string ApplicationName { get; private set; }

        public static string ApplicationIconName { get; private set; }

        public static ApplicationID ApplicationID { get; private set; }

        /// <summary>
        /// The name of the running application's module ("Documents"), which names its data folder.
        /// </summary>
        public static string ModuleName { get; protected set; }

        public static void SetApplicationName(string applicationName)
        {
            ApplicationName = applicationName;
        }

        public static void SetApplicationIconName(string iconName)
        {
            ApplicationIconName = iconName;
        }

        public static void SetApplicationID(ApplicationID applicationId)
        {
            ApplicationID = applicationId;
        }

        /// <summary>
        /// Raised once the main window has shown its content.
        /// </summary>
        public event EventHandler LoadingCompleted;

        public OfficeWindowViewModel WindowViewModel { get; protected set; }

        protected void OnLoadingCompleted()
        {
            LoadingCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
