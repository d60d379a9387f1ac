namespace WordApp.GlobalDataProvider
{
    /// <summary>
    /// Gives access to the running application, handed to the data provider and the border
    /// editors.
    /// </summary>
    public interface IAppsProvider
    {
    }
}
