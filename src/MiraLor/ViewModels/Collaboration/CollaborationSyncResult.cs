using EngineSyncResult = quarefen.wordbe.CollaborationSyncResult;

namespace MiraLor.ViewModels.Collaboration
{
    /// <summary>
    /// What one exchange of changes with the co-editing session brought: the session's state, the
    /// connection to the server, and the error that ended the session, if any.
    /// </summary>
    public class CollaborationSyncResult
    {
        public EngineSyncResult.SyncStatus Status { get; set; }

        public EngineSyncResult.ConnectionState ServerConnectionState { get; set; }

        public ErrorResponseCode ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Whether the session ended with an error.
        /// </summary>
        public bool IsError => Status == EngineSyncResult.SyncStatus.ERROR;

        /// <summary>
        /// The reason a session ended, as the document engine reports it; converts to and from the
        /// engine's code.
        /// </summary>
        public struct ErrorResponseCode
        {
            private readonly quarefen.wordbe.ErrorResponseCode value;

            public ErrorResponseCode(quarefen.wordbe.ErrorResponseCode value)
            {
                this.value = value;
            }

            public static implicit operator quarefen.wordbe.ErrorResponseCode(ErrorResponseCode code)
            {
                return code.value;
            }

            public static implicit operator ErrorResponseCode(quarefen.wordbe.ErrorResponseCode value)
            {
                return new ErrorResponseCode(value);
            }

            public override string ToString()
            {
                return value.ToString();
            }
        }
    }
}
