namespace MiraLor.DialogServices
{
    /// <summary>
    /// Shows message boxes for a view model, so the view model does not touch the UI itself.
    /// </summary>
    public interface IMessageBoxDialogService
    {
        MSMessageBoxResult ShowMessageBox(string message, string caption, MSMessageBoxButton button, MSMessageBoxImage image);
    }
}
