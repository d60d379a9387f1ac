using System.Threading.Tasks;

namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// What an application does for a document shared for co-editing: find and join the session,
    /// exchange changes, keep auto-save out of the way, and leave.
    /// </summary>
    public interface IDocumentCollaborationDelegate
    {
        /// <summary>
        /// The session that runs for the shared file; empty revision and session when none runs.
        /// </summary>
        (string fileRevision, string sessionId, int collabModelVersion) GetActiveCollaboration(string documentId, string proxyUrl);

        Task<CollaborationSyncResult> StartCollaboration(ICollaborationDocumentViewModel documentVM, string documentId, string revision, string userId,
            string sessionId, string proxyUrl, int collabModelVersion);

        void CloseCollaborationSessionForDocument(ICollaborationDocumentViewModel documentVM, string documentId, string revision, string userId, string sessionId,
            string proxyUrl);

        void Disconnect(ICollaborationDocumentViewModel documentVM);

        /// <summary>
        /// Exchanges the changes made since the last tick.
        /// </summary>
        Task<CollaborationSyncResult> SyncTick();

        void PauseAutoSave();

        void ResumeAutoSave();

        bool IsDocumentLocalyModified();

        void MarkDocumentSavedOnServer();

        void CollaborationStoppedByError(CollaborationSyncResult.ErrorResponseCode err);

        void MarkDocumentNeedSave();
    }
}
