using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// Gives a document the application's co-editing delegate, when the application supports
    /// co-editing, and keeps the document in the session that runs for its file: joined when the
    /// document opens, synced on a timer, left when it closes. The window's CollaborationUI tells
    /// the user when co-editing stops.
    /// </summary>
    public class CollaborationManager
    {
        private static readonly TimeSpan SyncInterval = TimeSpan.FromSeconds(1);

        private readonly Func<IDocumentCollaborationDelegate> delegateCreator;
        private readonly ICollaborationUI collaborationUI;
        private IDocumentCollaborationDelegate collaborationDelegate;
        private DocumentCollaboration collaboration;
        private DispatcherTimer syncTimer;

        public CollaborationManager(Func<IDocumentCollaborationDelegate> delegateCreator, ICollaborationUI collaborationUI = null)
        {
            this.delegateCreator = delegateCreator;
            this.collaborationUI = collaborationUI;
        }

        public bool CollaborationSupported => Delegate != null;

        /// <summary>
        /// The document's delegate, made on first use; null when co-editing is not supported.
        /// </summary>
        public IDocumentCollaborationDelegate Delegate => collaborationDelegate ?? (collaborationDelegate = delegateCreator?.Invoke());

        /// <summary>
        /// Whether the document is exchanging changes with its session (joining it, or a sync tick).
        /// </summary>
        public bool Syncing { get; private set; }

        /// <summary>
        /// Asks the delegate for the session that runs for the document's file. When one runs, the
        /// document joins it and syncs on a timer; when none does, the document is edited alone.
        /// </summary>
        public async Task JoinActiveSession(ICollaborationDocumentViewModel document, DocumentCollaboration documentCollaboration, string documentId)
        {
            if (!CollaborationSupported)
            {
                return;
            }

            collaboration = documentCollaboration;
            string proxyUrl = AppConfiguration.CollaborationProxyUrl;
            var (revision, sessionId, collabModelVersion) = Delegate.GetActiveCollaboration(documentId, proxyUrl);
            collaboration.JoinSession(documentId, sessionId);
            if (!collaboration.IsInSession)
            {
                return;
            }

            string userId = MSConnect.MSConnect.Instance.User?.Account ?? string.Empty;
            Syncing = true;
            CollaborationSyncResult result;
            try
            {
                result = await Delegate.StartCollaboration(document, documentId, revision, userId, sessionId, proxyUrl, collabModelVersion);
            }
            finally
            {
                Syncing = false;
            }

            if (!StopIfError(result))
            {
                StartSyncTimer();
            }
        }

        /// <summary>
        /// Leaves the document's session, if it is in one.
        /// </summary>
        public void Leave(ICollaborationDocumentViewModel document)
        {
            if (collaboration?.IsInSession != true)
            {
                return;
            }

            syncTimer?.Stop();
            Delegate.Disconnect(document);
            collaboration.LeaveSession();
        }

        private void StartSyncTimer()
        {
            syncTimer = new DispatcherTimer { Interval = SyncInterval };
            syncTimer.Tick += SyncTimer_Tick;
            syncTimer.Start();
        }

        private async void SyncTimer_Tick(object sender, EventArgs e)
        {
            // A tick still running, or an operation that holds the sync back (a modal dialog),
            // leaves this tick out.
            if (Syncing || collaboration.IsSyncBlocked)
            {
                return;
            }

            Syncing = true;
            CollaborationSyncResult result;
            try
            {
                result = await Delegate.SyncTick();
            }
            finally
            {
                Syncing = false;
            }

            StopIfError(result);
        }

        /// <summary>
        /// A result with an error ends the session: the document leaves it and the user is told.
        /// </summary>
        private bool StopIfError(CollaborationSyncResult result)
        {
            if (result?.IsError != true)
            {
                return false;
            }

            syncTimer?.Stop();
            Delegate.CollaborationStoppedByError(result.ErrorCode);
            collaboration.LeaveSession();
            collaborationUI?.ShowCollaborationStopped(result.ErrorMessage);
            return true;
        }
    }
}
