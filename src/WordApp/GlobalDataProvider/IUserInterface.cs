namespace WordApp.GlobalDataProvider
{
    /// <summary>
    /// The user interface that the data provider and the border editors report to:
    /// the data provider's IUserInterface (OfficeSuite.Logging.InternalLog)
    /// as the application's own code names it.
    /// </summary>
    public interface IUserInterface : OfficeSuite.Logging.InternalLog.IUserInterface
    {
    }
}
