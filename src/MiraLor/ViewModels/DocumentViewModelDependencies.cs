using MiraLor.ViewModels.Collaboration;

namespace MiraLor.ViewModels
{
    /// <summary>
    /// What the window's view model hands to each document view model it creates.
    /// </summary>
    public class DocumentViewModelDependencies
    {
        public DocumentViewModelDependencies(IDocumentDialogService dialogService, CollaborationManager collaborationManager)
        {
            DialogService = dialogService;
            CollaborationManager = collaborationManager;
        }

        public IDocumentDialogService DialogService { get; }

        public CollaborationManager CollaborationManager { get; }
    }
}
