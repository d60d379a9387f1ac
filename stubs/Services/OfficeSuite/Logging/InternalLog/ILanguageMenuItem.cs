// Stand-in for the language menu of the document-insights panel: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface ILanguageMenuItem
    {
    }
}
