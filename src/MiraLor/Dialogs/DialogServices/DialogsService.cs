namespace MiraLor.DialogServices
{
    /// <summary>
    /// Shows the dialogs through <see cref="MSMessageBox"/>.
    /// </summary>
    public class DialogsService : IDialogsService
    {
        public MSMessageBoxResult ShowMessageBox(string message, string caption, MSMessageBoxButton button, MSMessageBoxImage image)
        {
            return MSMessageBox.Show(message, caption, button, image);
        }
    }
}
