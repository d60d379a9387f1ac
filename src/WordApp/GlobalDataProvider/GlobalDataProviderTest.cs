/*
 * A DataProvider that forwards all of its dependencies to the base constructor and then runs its
 * own startup steps. It sets language changes as menu-driven and casts the base's command factory
 * and recent-documents proxy to their concrete classes. It then sets the file path from the
 * factory's offline path, fills document insights for the open document path, and initializes
 * command tasks and the editor view. On a change of the open document path it only refreshes UI
 * elements, and its StartAdd does nothing.
 */
using Microsoft.Extensions.Logging;
using OfficeSuite.Logging;
using OfficeSuite.Logging.InternalLog;
using System;
using System.Diagnostics;

namespace WordApp.GlobalDataProvider
{
    internal class GlobalDataProviderTest : DataProvider
    {
        public GlobalDataProviderTest(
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

            // The direct casts throw InvalidCastException if the base supplies other
            // implementations; being outside the try, that exception propagates out of the
            // constructor.
            BaseCommandFactory baseCommandFactory = (BaseCommandFactory)BaseCommandFactory;
            RecentDocumentsProxy recentDocumentsProxy = (RecentDocumentsProxy)RecentDocumentsProxy;
            InitFilePath(baseCommandFactory.OfflineFilePath);
            baseCommandFactory.TryFillDocumentInsights(recentDocumentsProxy.CurrentOpenDocumentPathForInsights);
            // Any exception is logged with the method's name and a stack trace captured at this
            // catch site instead of being rethrown, so the instance is still created.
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
            // Neither the sender nor the new path is used; the UI is simply refreshed.
            UpdateUIElements();
        }

        /// <summary>
        /// Overridden with an empty body, so nothing begins for the given path.
        /// </summary>
        public override void StartAdd(string startOpenFilePath)
        {
        }
    }
}
