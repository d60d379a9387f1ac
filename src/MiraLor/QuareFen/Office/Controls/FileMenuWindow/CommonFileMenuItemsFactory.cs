/*
 * Builds the entries of the file menu for the current application. The entries are produced
 * lazily, when the window first reads its Items, so the application and its window view model are
 * looked up at that moment. Pages get content factories that capture the window, and the content
 * is created only when a page is first shown. Print, Export to PDF, Settings and About are added
 * only when the application, its print factory or the About view model exists. The remaining
 * constructor arguments are kept as properties for other users of this factory.
 */
using System.Collections.Generic;
using System.Windows.Input;
using MiraLor;
using OfficeSuite.Settings;
using Prism.Events;
using QuareFen.Office.AppMode;
using QuareFen.Office.Controls.FileMenuWindow.About;
using QuareFen.Office.Controls.FileMenuWindow.Account.ViewModels;
using QuareFen.Office.Controls.FileMenuWindow.FileNew;
using QuareFen.Office.Controls.FileMenuWindow.FileOpen;
using QuareFen.Office.Controls.FileMenuWindow.Info;
using QuareFen.Office.Controls.FileMenuWindow.Print;
using QuareFen.Office.OfficeSuiteUrl;
using QuareFen.Office.Services;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// The file menu every document application has: New, Open, Save, Save As, Print, Export to
    /// PDF, Info, Settings and About. What depends on the application comes from the application
    /// itself (<see cref="IFileMenuApplication"/>).
    /// </summary>
    public class CommonFileMenuItemsFactory : IFileMenuItemsFactory
    {
        private readonly FileMenuAboutViewModel _aboutViewModel;
        private readonly IPaidTemplates _paidTemplates;

        public CommonFileMenuItemsFactory(
            FileMenuAboutViewModel aboutViewModel,
            IOfficeSuiteUrlBuilder officeSuiteUrlBuilder,
            IEventAggregator eventAggregator,
            IRecoveryFilesManager recoveryFilesManager,
            IApplicationMode applicationMode,
            IPaidTemplates paidTemplates,
            ProfileImages profileImages,
            ISharedSettingsRepository sharedSettingsRepository)
        {
            _aboutViewModel = aboutViewModel;
            _paidTemplates = paidTemplates;
            OfficeSuiteUrlBuilder = officeSuiteUrlBuilder;
            EventAggregator = eventAggregator;
            RecoveryFilesManager = recoveryFilesManager;
            ApplicationMode = applicationMode;
            ProfileImages = profileImages;
            SharedSettingsRepository = sharedSettingsRepository;
        }

        public IOfficeSuiteUrlBuilder OfficeSuiteUrlBuilder { get; }

        public IEventAggregator EventAggregator { get; }

        public IRecoveryFilesManager RecoveryFilesManager { get; }

        public IApplicationMode ApplicationMode { get; }

        public ProfileImages ProfileImages { get; }

        public ISharedSettingsRepository SharedSettingsRepository { get; }

        public IEnumerable<FileMenuItemViewModel> CreateFileMenuItems(FileMenuWindowViewModel fileMenuWindow)
        {
            // Null when the current application is not a document application; the Settings entry
            // is then left out.
            var application = MSApplication.Current as OfficeDocumentApplication;

            // Info, Print and Export to PDF pass HasDocument as their enabled check, which is
            // evaluated again on each read of IsEnabled, so they follow whether a document is
            // open.
            yield return new FileMenuPageViewModel("Info", "miFileMenuInfo", () => new FileMenuInfoViewModel(), HasDocument);
            yield return new FileMenuPageViewModel("New", "miFileMenuNew",
                () => new FileMenuNewViewModel(fileMenuWindow, _paidTemplates));
            yield return new FileMenuPageViewModel("Open", "miFileMenuOpen",
                () => new FileMenuOpenViewModel(fileMenuWindow, MSApplication.Current?.WindowViewModel?.RecentFiles, RecoveryFilesManager));
            // Save and Save As are routed window commands rather than pages.
            yield return new WindowCommandFileMenuItemViewModel("Save", "miFileMenuSave", ApplicationCommands.Save);
            yield return new WindowCommandFileMenuItemViewModel("SaveAs", "miFileMenuSaveAs", ApplicationCommands.SaveAs);

            // Print and Export to PDF share one page type, and the last argument selects export to
            // PDF.
            MSFactoryCreator factory = FindFactoryCreator();
            if (factory != null)
            {
                yield return new FileMenuPageViewModel("Print", "miFileMenuPrint",
                    () => new FileMenuPrintPageViewModel(fileMenuWindow, factory, false),
                    HasDocument);
                yield return new FileMenuPageViewModel("ExportToPDF", "miFileMenuExportToPDF",
                    () => new FileMenuPrintPageViewModel(fileMenuWindow, factory, true),
                    HasDocument);
            }

            if (application != null)
            {
                // Both flags are passed as false to the application's settings page.
                yield return new FileMenuPageViewModel("Settings", "miFileMenuSettings",
                    () => application.GetFileMenuSettings(false, false));
            }

            if (_aboutViewModel != null)
            {
                // The same About view model is returned as the content each time, so every window
                // built from this factory shows the one instance.
                yield return new FileMenuPageViewModel("About", "miFileMenuAbout", () => _aboutViewModel);
            }
        }

        /// <summary>
        /// The application's maker of the print panels, given by its window view model or by the
        /// application itself; null when neither gives one.
        /// </summary>
        private static MSFactoryCreator FindFactoryCreator()
        {
            // The window view model's provider is tried first; when it does not provide one, the
            // application's provider is used, and null results if neither provides one.
            return ((MSApplication.Current?.WindowViewModel as IMSFactoryCreatorProvider)
                ?? (MSApplication.Current as IMSFactoryCreatorProvider))?.FactoryCreator;
        }

        private static bool HasDocument()
        {
            // Comparing with true turns a missing application or window view model into false.
            return MSApplication.Current?.WindowViewModel?.HasDocument == true;
        }
    }
}
