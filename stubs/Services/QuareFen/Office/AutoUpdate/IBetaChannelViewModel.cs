// Stand-in for the self-update service's beta channel offer shown in the file menu's About page.
namespace QuareFen.Office.AutoUpdate
{
    public interface IBetaChannelViewModel
    {
    }
}
