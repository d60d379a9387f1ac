// Stand-in for the self-update service's channel store. There is no update server here: the user
// follows the release channel, and no update is ever found or downloaded.
namespace QuareFen.Office.AutoUpdate
{
    public class UpdateChannelStore : IUpdateChannelStore
    {
        public bool IsBetaChannel => false;
    }
}
