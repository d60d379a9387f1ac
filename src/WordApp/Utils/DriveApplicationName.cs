/*
 * Holds the application name that the window view model supplies for the drive recent-files list.
 */
namespace WordApp.Utils
{
    public class DriveApplicationName
    {
        public const string Name = "documents";
    }
}
