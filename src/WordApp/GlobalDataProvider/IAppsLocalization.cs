namespace WordApp.GlobalDataProvider
{
    /// <summary>
    /// The localized strings of the suite's companion apps, handed to the data provider and to the border editors:
    /// the data provider's IAppsLocalization (OfficeSuite.Logging.InternalLog)
    /// as the application's own code names it.
    /// </summary>
    public interface IAppsLocalization : OfficeSuite.Logging.InternalLog.IAppsLocalization
    {
    }
}
