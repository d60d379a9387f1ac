namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// The co-editing state of one document: the shared file and session it belongs to, and how
    /// many operations currently hold its synchronisation back.
    /// </summary>
    public class DocumentCollaboration
    {
        private int syncBlockCount;

        /// <summary>
        /// The shared file's id; empty while the document is not shared.
        /// </summary>
        public string FileKey { get; private set; } = string.Empty;

        /// <summary>
        /// The co-editing session's id; empty outside a session.
        /// </summary>
        public string SessionId { get; private set; } = string.Empty;

        public bool IsInSession => !string.IsNullOrEmpty(SessionId);

        /// <summary>
        /// While true, no changes are exchanged with the session.
        /// </summary>
        public bool IsSyncBlocked => syncBlockCount > 0;

        /// <summary>
        /// Records the shared file and the session the document joins; an empty session id when
        /// none runs for the file.
        /// </summary>
        public void JoinSession(string fileKey, string sessionId)
        {
            FileKey = fileKey ?? string.Empty;
            SessionId = sessionId ?? string.Empty;
        }

        public void LeaveSession()
        {
            SessionId = string.Empty;
        }

        internal void BlockSync()
        {
            syncBlockCount++;
        }

        internal void UnblockSync()
        {
            if (syncBlockCount > 0)
            {
                syncBlockCount--;
            }
        }
    }
}
