/*
 * A DataProvider whose constructor hands every dependency unchanged to the base and then completes
 * startup on its own. It marks language changes as coming from the menu and casts the inherited
 * command factory and recent-documents proxy to their concrete classes. It then sets the file path
 * from the factory's offline path, fills document insights for the currently open document, and
 * initializes command tasks and the editor view. Path-change notifications only refresh UI
 * elements, and StartAdd does nothing.
 */
using OfficeSuite.Logging;
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using OfficeSuite.Logging.InternalLog;


namespace WordApp.GlobalDataProvider
{
    internal class GlobalDataProviderNoAds : DataProvider
    {
        public GlobalDataProviderNoAds(
            ILanguageMenuItem languageMenuClient,
            ILingvosoftLanguageClient lingvosoftLanguageClient,
            ILanguageAndFlagResourceClient languageAndFlagClient,
            IDocumentMessageFactory documentMessageFactory,
            IAppsLocalization appsLocalization,
            IFileOpener fileOpener,
            IFileSaver fileSaver,
            IAppsProvider appsProvider,
            IUserInterface userInterface,
            IActiveWindowProvider activeWindowProvider,
            IWordDocumentInsights wordDocumentInsights,
            IDocTemplates docTemplates,
            ISelfUpdateStatusProvider checkNewVersion,
            IResupplyFontsStatusProvider resupplyFontsStatus,
            ILogger<DataProvider> logging,
            LoggerWriterFileManager logFileManager,
            IRatingDialog ratingDialog,
            SenseItProgram senseItProgram,
            IInAppMessageClient inAppMessageClient,
            IDocumentFontOptimizerProvider documentFontOptimizerProvider) :
            base(
                languageMenuClient,
                lingvosoftLanguageClient,
                languageAndFlagClient,
                documentMessageFactory,
                appsLocalization,
                fileOpener,
                fileSaver,
                appsProvider,
                userInterface,
                activeWindowProvider,
                wordDocumentInsights,
                docTemplates,
                checkNewVersion,
                resupplyFontsStatus,
                logging,
                logFileManager,
                ratingDialog,
                senseItProgram,
                inAppMessageClient,
                documentFontOptimizerProvider)
        {
            IsChangingLanguageFromMenu = true;

            // These direct casts throw InvalidCastException when the base holds other
            // implementations; they are outside the try, so such an error leaves the constructor.
            BaseCommandFactory baseCommandFactory = (BaseCommandFactory)BaseCommandFactory;
            RecentDocumentsProxy recentDocumentsProxy = (RecentDocumentsProxy)RecentDocumentsProxy;
            InitFilePath(baseCommandFactory.OfflineFilePath);
            baseCommandFactory.TryFillDocumentInsights(recentDocumentsProxy.CurrentOpenDocumentPathForInsights);
            // A failure here is written to the internal log with the method's name and a stack
            // trace taken at this catch site, and is not rethrown, so construction still
            // completes.
            try
            {
                baseCommandFactory.InitializeCommandTasksAndEditorView();
            }
            catch (Exception exception)
            {
                LogExceptionToInternalLogFile(
                    exception,
                    nameof(baseCommandFactory.InitializeCommandTasksAndEditorView),
                    new StackTrace());
            }
        }

        protected override void RecentDocumentsProxy_CurrentOpenDocumentPathChanged(
            object sender,
            string currentOpenDocumentPath)
        {
            // Both the sender and the new path are unused; only the UI is refreshed.
            UpdateUIElements();
        }

        /// <summary>
        /// The empty body means nothing is started for the given path.
        /// </summary>
        public override void StartAdd(string startOpenFilePath)
        {
        }
    }
}
