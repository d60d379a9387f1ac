namespace QuareFen.Core.Contracts.Interfaces
{
    /// <summary>
    /// The application's log, for the parts that get it as a service.
    /// </summary>
    public interface ILogger
    {
        void WriteDebug(string tag, string format, params object[] args);

        void WriteRelease(string tag, string format, params object[] args);

        void WriteError(string tag, string format, params object[] args);
    }
}
