namespace AppInfo
{
    /// <summary>
    /// The identity of the running application towards services.
    /// </summary>
    public interface IAppInfo
    {
        /// <summary>
        /// The application's id, such as "officesuite.documents".
        /// </summary>
        string AppId { get; }
    }
}
