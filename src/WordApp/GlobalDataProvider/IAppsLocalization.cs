namespace WordApp.GlobalDataProvider
{
    /// <summary>
    /// The localized strings of the application, handed to the data provider and the border
    /// editors.
    /// </summary>
    public interface IAppsLocalization
    {
    }
}
