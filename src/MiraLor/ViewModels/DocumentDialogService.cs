using OfficeSuite.Localization;

namespace MiraLor.ViewModels
{
    /// <summary>
    /// Opens the framework's document dialogs as message boxes.
    /// </summary>
    public class DocumentDialogService : IDocumentDialogService
    {
        /// <summary>
        /// Usage analytics are a stand-in here, so there is no tag configuration to show; the user
        /// is told so.
        /// </summary>
        public void ShowTagManagerConfig()
        {
            MSMessageBox.Show(LocalizersRegistry.Localize("TagManagerConfigNotAvailable"), MSApplication.ApplicationName);
        }
    }
}
