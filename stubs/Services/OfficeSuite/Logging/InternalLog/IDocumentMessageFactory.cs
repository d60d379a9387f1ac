// Stand-in for the document-insights panel's message factory: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface IDocumentMessageFactory
    {
    }
}
