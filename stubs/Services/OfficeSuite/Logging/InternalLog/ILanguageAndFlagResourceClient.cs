// Stand-in for the online service that serves language names and flag images: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface ILanguageAndFlagResourceClient
    {
    }
}
