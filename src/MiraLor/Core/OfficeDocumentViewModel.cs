using MiraLor.ViewModels.Collaboration;

namespace MiraLor
{
    /// <summary>
    /// A document open in the application's window: its file, its state and the file operations
    /// (new, open, save, export, print) that an application carries out on its own document model.
    /// </summary>
    public abstract class OfficeDocumentViewModel : ICollaborationDocumentViewModel
    {
        protected OfficeDocumentViewModel(DocumentViewModelDependencies dependencies, bool isMainDocument)
        {
            Dependencies = dependencies;
            IsMainDocument = isMainDocument;
        }

        protected DocumentViewModelDependencies Dependencies { get; }

        public bool IsMainDocument { get; }
    }
}
