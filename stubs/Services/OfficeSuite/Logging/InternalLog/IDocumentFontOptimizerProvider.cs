// Stand-in for the document font optimizer service: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface IDocumentFontOptimizerProvider
    {
    }
}
