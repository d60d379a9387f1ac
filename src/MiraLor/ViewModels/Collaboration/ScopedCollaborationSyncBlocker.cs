using System;

namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// Holds a document's co-editing synchronisation back from its creation until it is disposed,
    /// for example while a modal dialog edits the document. A null collaboration blocks nothing.
    /// </summary>
    public sealed class ScopedCollaborationSyncBlocker : IDisposable
    {
        private DocumentCollaboration collaboration;

        public ScopedCollaborationSyncBlocker(DocumentCollaboration collaboration)
        {
            this.collaboration = collaboration;
            collaboration?.BlockSync();
        }

        public void Dispose()
        {
            collaboration?.UnblockSync();
            collaboration = null;
        }
    }
}
