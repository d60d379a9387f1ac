/*
 * Connects the shared collaboration framework to a Word document view model.
 * GetActiveCollaboration asks the proxy whether a session exists for a document.
 * StartCollaboration records the document view model, and sync ticks, auto-save pausing,
 * modification checks, save marking and error handling all act on that recorded document. Before
 * StartCollaboration, or when the view model passed to it is not a WordDocumentViewModel, those
 * calls do nothing and return null or false.
 */
using System.Threading.Tasks;
using quarefen.wordbe;
using MiraLor.ViewModels.Collaboration;
using CollaborationSyncResult = MiraLor.ViewModels.Collaboration.CollaborationSyncResult;
using WordApp;

namespace WordApp.ViewModels
{
    class WordDocumentCollaboration : IDocumentCollaborationDelegate
    {
        private WordDocumentViewModel _document;

        public (string fileRevision, string sessionId, int collabModelVersion) GetActiveCollaboration(string documentId, string proxyUrl)
        {
            var restClient = WordBEDotNet.createProxyClient(proxyUrl);
            var result = WordBEDotNet.tryConnectForFile(restClient, documentId);

            // Any connection result other than GET_OK maps to an empty revision, an empty session
            // id and model version 0.
            return result.result == FileConnectionResult.EnumFileConnectionResult.GET_OK ? (result.fileRevision, result.sessionId, result.collabModelVersion) : ("", "", 0);
        }

        public Task<CollaborationSyncResult> StartCollaboration(ICollaborationDocumentViewModel documentVM, string documentId, string revision, string userId,
            string sessionId, string proxyUrl, int collabModelVersion)
        {
            // A view model of another type leaves _document null. The returned task then completes
            // with a null result, and later calls are skipped.
            _document = documentVM as WordDocumentViewModel;
            // The document starts collaborating synchronously here; Task.FromResult only wraps the
            // result.
            return Task.FromResult(_document?.StartCollaboration(documentId, revision, userId, sessionId, proxyUrl, collabModelVersion));
        }

        /// <summary>
        /// Acts on the view model passed in rather than the recorded one, and ignores view models
        /// of any other type.
        /// </summary>
        public void CloseCollaborationSessionForDocument(ICollaborationDocumentViewModel documentVM, string documentId, string revision, string userId, string sessionId,
            string proxyUrl)
        {
            (documentVM as WordDocumentViewModel)?.CloseCollaborationSessionForDocument(documentId, revision, userId, sessionId, proxyUrl);
        }

        /// <summary>
        /// Like closing, this uses the passed view model and not the recorded one.
        /// </summary>
        public void Disconnect(ICollaborationDocumentViewModel documentVM)
        {
            (documentVM as WordDocumentViewModel)?.DisconnectCollaboration();
        }

        public Task<CollaborationSyncResult> SyncTick()
        {
            return _document?.SyncTick();
        }

        public void PauseAutoSave()
        {
            _document?.MainWordDocument?.pauseAutoSave();
        }
        
        public void ResumeAutoSave()
        {
            _document?.MainWordDocument?.resumeAutoSave();
        }
        
        public bool IsDocumentLocalyModified()
        {
            // A null document or null MainWordDocument counts as not modified.
            return _document?.MainWordDocument?.isModified() == true;
        }

        public void MarkDocumentSavedOnServer()
        {
            _document?.MainWordDocument?.markDocumentSavedOnServer();
        }

        public void CollaborationStoppedByError(CollaborationSyncResult.ErrorResponseCode err)
        {
            _document?.MainWordDocument?.acknowledgeErrorAndLeaveCollaboration(err);
        }

        public void MarkDocumentNeedSave()
        {
            _document?.MarkDocumentNotSaved();
        }
    }
}
