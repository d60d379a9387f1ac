// Stand-in for the self-update service's status: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface ISelfUpdateStatusProvider
    {
    }
}
