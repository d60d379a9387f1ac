// Stands in for the native document engine: the answer of a collaboration sync.
namespace quarefen.wordbe
{
    /// <summary>
    /// The state after a collaboration sync. Collaboration is a service that is not here: a sync
    /// answers that there is no session.
    /// </summary>
    public partial class CollaborationSyncResult
    {
        public enum SyncStatus
        {
            OK,
            NO_SESSION,
            ERROR
        }

        public enum ConnectionState
        {
            CONNECTED,
            DISCONNECTED
        }

        public SyncStatus status { get; set; } = SyncStatus.NO_SESSION;

        public ConnectionState serverConnectionState { get; set; } = ConnectionState.DISCONNECTED;

        public ErrorResponseCode errorCode { get; set; }

        public string errorMessage { get; set; } = "";
    }
}
