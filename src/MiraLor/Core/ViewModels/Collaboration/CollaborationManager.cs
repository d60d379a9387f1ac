using System;

namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// Gives a document the application's co-editing delegate, when the application supports
    /// co-editing.
    /// </summary>
    public class CollaborationManager
    {
        private readonly Func<IDocumentCollaborationDelegate> delegateCreator;
        private IDocumentCollaborationDelegate collaborationDelegate;

        public CollaborationManager(Func<IDocumentCollaborationDelegate> delegateCreator)
        {
            this.delegateCreator = delegateCreator;
        }

        public bool CollaborationSupported => Delegate != null;

        /// <summary>
        /// The document's delegate, made on first use; null when co-editing is not supported.
        /// </summary>
        public IDocumentCollaborationDelegate Delegate => collaborationDelegate ?? (collaborationDelegate = delegateCreator?.Invoke());
    }
}
