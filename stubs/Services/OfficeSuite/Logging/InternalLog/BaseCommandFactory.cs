// Stand-in for the document-insights panel's command factory. There is no insights server: the
// insights stay empty and the command tasks only write to the log.
using QuareFen.Logging;

namespace OfficeSuite.Logging.InternalLog
{
    public class BaseCommandFactory
    {
        private const string Tag = "DocumentInsights";

        public BaseCommandFactory(string offlineFilePath)
        {
            OfflineFilePath = offlineFilePath;
        }

        /// <summary>
        /// The file in which the panel keeps its data while offline.
        /// </summary>
        public string OfflineFilePath { get; }

        /// <summary>
        /// The insights of the document; none are available, so this only logs the request and
        /// answers false.
        /// </summary>
        public bool TryFillDocumentInsights(string documentPath)
        {
            Log.WriteDebug(Tag, "No document insights for {0}", documentPath);
            return false;
        }

        public void InitializeCommandTasksAndEditorView()
        {
            Log.WriteDebug(Tag, "Command tasks initialized; nothing to show");
        }
    }
}
