// Stand-in for the list of the suite's companion apps: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface IAppsProvider
    {
    }
}
