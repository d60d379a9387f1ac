// Stand-in for the document-insights panel's view of the open document: it knows the path of the
// document whose insights would be shown, and tells when it changes.
using System;

namespace OfficeSuite.Logging.InternalLog
{
    public class RecentDocumentsProxy
    {
        private string _currentOpenDocumentPath;

        /// <summary>
        /// Raised with the new path after the open document has changed.
        /// </summary>
        public event EventHandler<string> CurrentOpenDocumentPathChanged;

        /// <summary>
        /// The path of the open document, whose insights would be shown; null when none is open.
        /// </summary>
        public string CurrentOpenDocumentPathForInsights
        {
            get { return _currentOpenDocumentPath; }
            set
            {
                if (_currentOpenDocumentPath != value)
                {
                    _currentOpenDocumentPath = value;
                    CurrentOpenDocumentPathChanged?.Invoke(this, value);
                }
            }
        }
    }
}
