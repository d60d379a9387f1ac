namespace MiraLor.Utils.UWP
{
    /// <summary>
    /// Tells whether the application runs as a Store (packaged) application.
    /// </summary>
    public interface IUwpIdentifier
    {
        bool IsRunningAsUwp();
    }
}
