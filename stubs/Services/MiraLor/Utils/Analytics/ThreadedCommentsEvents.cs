// Stand-in for the analytics service: the events the threaded comments report.
namespace MiraLor.Utils.Analytics
{
    public enum ThreadedCommentsEvents
    {
        Open
    }
}
