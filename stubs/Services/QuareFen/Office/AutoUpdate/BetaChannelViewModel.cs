// Stand-in for the self-update service's beta channel offer. Without an update server there is no
// beta channel to join.
namespace QuareFen.Office.AutoUpdate
{
    public class BetaChannelViewModel : IBetaChannelViewModel
    {
    }
}
