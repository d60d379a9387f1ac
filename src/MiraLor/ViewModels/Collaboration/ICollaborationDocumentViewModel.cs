namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// A document view model that can take part in co-editing.
    /// </summary>
    public interface ICollaborationDocumentViewModel
    {
    }
}
