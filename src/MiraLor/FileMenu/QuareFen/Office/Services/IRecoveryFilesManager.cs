namespace QuareFen.Office.Services
{
    /// <summary>
    /// The file menu's access to the documents recovered after the application stopped
    /// unexpectedly.
    /// </summary>
    public interface IRecoveryFilesManager
    {
    }
}
