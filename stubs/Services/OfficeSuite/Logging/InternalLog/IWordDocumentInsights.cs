// Stand-in for the document insights service (statistics of the open document sent to a server): it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface IWordDocumentInsights
    {
    }
}
