// Stand-in for the self-update service's store of the update channel (release or beta) the user
// follows.
namespace QuareFen.Office.AutoUpdate
{
    public interface IUpdateChannelStore
    {
        /// <summary>
        /// True when the user follows the beta channel.
        /// </summary>
        bool IsBetaChannel { get; }
    }
}
