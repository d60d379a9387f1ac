// Stand-in for the self-update service's beta channel offer shown in the file menu's About page.
namespace QuareFen.Office.AutoUpdate
{
    public interface IBetaChannelViewModel
    {
        /// <summary>
        /// True when the user may join the beta channel.
        /// </summary>
        bool CanJoinBeta { get; }
    }
}
