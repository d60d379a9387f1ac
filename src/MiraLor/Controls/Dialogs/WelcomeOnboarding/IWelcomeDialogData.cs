namespace MiraLor.Controls.Dialogs.WelcomeOnboarding
{
    /// <summary>
    /// Supplies the application's welcome screen.
    /// </summary>
    public interface IWelcomeDialogData
    {
        WelcomeDialogInfo DialogInfo { get; }
    }
}
