// Stand-in for the document-insights panel's access to the active window: it has nothing to show, downloads nothing and sends nothing. The
// application only passes it on to DataProvider.
namespace OfficeSuite.Logging.InternalLog
{
    public interface IActiveWindowProvider
    {
    }
}
