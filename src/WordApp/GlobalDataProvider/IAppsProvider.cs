namespace WordApp.GlobalDataProvider
{
    /// <summary>
    /// The suite's companion apps, handed to the data provider and to the border editors:
    /// the data provider's IAppsProvider (OfficeSuite.Logging.InternalLog)
    /// as the application's own code names it.
    /// </summary>
    public interface IAppsProvider : OfficeSuite.Logging.InternalLog.IAppsProvider
    {
    }
}
