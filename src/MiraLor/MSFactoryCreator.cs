using System.Windows;
using System.Windows.Controls;

namespace MiraLor
{
    /// <summary>
    /// Makes the application's own parts of the file menu's print and export to PDF panels: their
    /// view models, their settings views and their previews.
    /// </summary>
    public abstract class MSFactoryCreator
    {
        public abstract FileMenuPrintViewModel CreateFileMenuPrintViewModel();

        /// <summary>
        /// The application's own print settings, shown under the common ones.
        /// </summary>
        public abstract UIElement CreateFileMenuPrintSettingsView();

        public abstract UserControl CreateFileMenuPrintPreview();

        public abstract FileMenuPrintViewModel CreateFileMenuExportToPDFSettingsViewModel();

        /// <summary>
        /// The application's own export settings, shown under the common ones.
        /// </summary>
        public abstract UIElement CreateFileMenuExportToPDFSettings();

        public abstract UserControl CreateFileMenuExportToPDFPreview();
    }
}
