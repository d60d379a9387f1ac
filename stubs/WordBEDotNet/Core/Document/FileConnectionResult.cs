// Stands in for the native document engine: the answer to a request for a file's collaboration session.
namespace quarefen.wordbe
{
    /// <summary>
    /// Whether a file has a collaboration session; the stand-in always answers that it has none.
    /// </summary>
    public class FileConnectionResult
    {
        public enum EnumFileConnectionResult
        {
            GET_OK,
            NO_SESSION,
            CONNECTION_ERROR
        }

        public EnumFileConnectionResult result { get; set; } = EnumFileConnectionResult.NO_SESSION;

        public string fileRevision { get; set; } = "";

        public string sessionId { get; set; } = "";

        public int collabModelVersion { get; set; }
    }
}
