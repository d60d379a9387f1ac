// Stand-in for the document-insights program (the panel that reads the open document and shows
// insights fetched from a server). It has no insights and contacts nothing.
namespace OfficeSuite.Logging.InternalLog
{
    public class SenseItProgram
    {
    }
}
