// Stand-in for the document-insights data provider: the base of the panel that gathers the open
// document's data and the suite's online services (languages, templates, update, fonts, rating,
// in-app messages). None of these services is reachable here: the provider keeps them, shows
// nothing, and writes its errors to the internal log file.
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Extensions.Logging;

namespace OfficeSuite.Logging.InternalLog
{
    public abstract class DataProvider
    {
        private readonly ILogger<DataProvider> _logger;
        private string _filePath;

        protected DataProvider(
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
            IDocumentFontOptimizerProvider documentFontOptimizerProvider)
        {
            _logger = logging;
            var recentDocuments = new RecentDocumentsProxy();
            recentDocuments.CurrentOpenDocumentPathChanged += RecentDocumentsProxy_CurrentOpenDocumentPathChanged;
            RecentDocumentsProxy = recentDocuments;
            BaseCommandFactory = new BaseCommandFactory(Path.Combine(Path.GetTempPath(), "DocumentInsights.offline"));
        }

        /// <summary>
        /// True while the user changes the panel's language from its menu.
        /// </summary>
        public bool IsChangingLanguageFromMenu { get; set; }

        public object BaseCommandFactory { get; }

        public object RecentDocumentsProxy { get; }

        /// <summary>
        /// Sets the file the panel works on.
        /// </summary>
        protected void InitFilePath(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>
        /// Writes the exception, the operation that failed and the stack to the log.
        /// </summary>
        protected void LogExceptionToInternalLogFile(Exception exception, string operation, StackTrace stackTrace)
        {
            _logger?.LogError(exception, "{Operation} failed", operation);
            QuareFen.Logging.Log.WriteError("DataProvider", "{0} failed: {1}\n{2}", operation, exception, stackTrace);
        }

        /// <summary>
        /// Refreshes what the panel shows; there are no insights to show.
        /// </summary>
        protected void UpdateUIElements()
        {
            QuareFen.Logging.Log.WriteDebug("DataProvider", "Nothing to show for {0}", _filePath);
        }

        protected virtual void RecentDocumentsProxy_CurrentOpenDocumentPathChanged(object sender, string currentOpenDocumentPath)
        {
        }

        /// <summary>
        /// Starts the panel's work for the file opened at start.
        /// </summary>
        public virtual void StartAdd(string startOpenFilePath)
        {
            InitFilePath(startOpenFilePath);
        }
    }
}
