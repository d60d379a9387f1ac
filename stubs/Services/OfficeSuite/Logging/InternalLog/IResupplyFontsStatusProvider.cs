// Stand-in for the font resupply (download of missing fonts) service's status: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface IResupplyFontsStatusProvider
    {
    }
}
