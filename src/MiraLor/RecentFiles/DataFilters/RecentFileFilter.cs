namespace MiraLor.RecentFiles.DataFilters
{
    public class RecentFileFilter
    {
    }
}
