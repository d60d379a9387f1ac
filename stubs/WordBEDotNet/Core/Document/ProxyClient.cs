// Stands in for the native document engine: a client of the collaboration proxy.
namespace quarefen.wordbe
{
    /// <summary>
    /// Names the collaboration proxy; nothing is sent anywhere (collaboration is a service that
    /// is not here).
    /// </summary>
    public class ProxyClient
    {
        internal ProxyClient(string proxyUrl)
        {
            ProxyUrl = proxyUrl;
        }

        internal string ProxyUrl { get; }
    }
}
