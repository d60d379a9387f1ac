namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// What the window shows the user about co-editing.
    /// </summary>
    public interface ICollaborationUI
    {
        /// <summary>
        /// Tells the user that co-editing stopped, and why.
        /// </summary>
        void ShowCollaborationStopped(string message);
    }
}
