namespace MiraLor.DialogServices
{
    /// <summary>
    /// The application's dialogs, as a service that view models receive.
    /// </summary>
    public interface IDialogsService : IMessageBoxDialogService
    {
    }
}
