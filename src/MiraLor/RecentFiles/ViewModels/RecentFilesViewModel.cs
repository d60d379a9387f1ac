namespace MiraLor.RecentFiles.ViewModels
{
    public class RecentFilesViewModel
    {
    }
}
