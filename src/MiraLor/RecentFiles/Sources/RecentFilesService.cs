namespace MiraLor.RecentFiles.Sources
{
    public class RecentFilesService
    {
    }
}
