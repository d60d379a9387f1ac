// Stand-in for the online document templates service: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface IDocTemplates
    {
    }
}
