using OfficeSuite.Localization;

namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// Tells the user about co-editing through message boxes.
    /// </summary>
    public class MessageBoxCollaborationUI : ICollaborationUI
    {
        public void ShowCollaborationStopped(string message)
        {
            MSMessageBox.Show(message, LocalizersRegistry.Localize("ErrorTitle") ?? MSApplication.ApplicationName);
        }
    }
}
