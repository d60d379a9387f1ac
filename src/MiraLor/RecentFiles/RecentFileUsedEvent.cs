using Prism.Events;

namespace MiraLor.RecentFiles
{
    /// <summary>
    /// Published with a file's full path when a document is opened from it or saved to it, so the
    /// file goes to the top of the recent files.
    /// </summary>
    public class RecentFileUsedEvent : PubSubEvent<string>
    {
    }
}
