namespace WordApp.GlobalDataProvider
{
    /// <summary>
    /// The user interface that the data provider and the border editors report to.
    /// </summary>
    public interface IUserInterface
    {
    }
}
