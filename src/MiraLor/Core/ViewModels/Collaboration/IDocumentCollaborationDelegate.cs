namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// What an application does for a document shared for co-editing: connect it to a session,
    /// exchange changes, and leave.
    /// </summary>
    public interface IDocumentCollaborationDelegate
    {
    }
}
