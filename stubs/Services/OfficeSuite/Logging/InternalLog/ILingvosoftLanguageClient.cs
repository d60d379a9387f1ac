// Stand-in for the online translation service's language list client: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface ILingvosoftLanguageClient
    {
    }
}
