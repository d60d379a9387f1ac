namespace MiraLor.RecentFiles
{
    public interface IRecentFilesRepository
    {
    }
}
