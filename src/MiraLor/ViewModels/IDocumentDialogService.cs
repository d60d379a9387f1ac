namespace MiraLor.ViewModels
{
    /// <summary>
    /// The dialogs a document view model opens that belong to the framework.
    /// </summary>
    public interface IDocumentDialogService
    {
        /// <summary>
        /// Shows how usage analytics are configured.
        /// </summary>
        void ShowTagManagerConfig();
    }
}
