// Stand-in for the account and sign-in service: what the application asks of it.
using QuareFen.Office.AppMode;

namespace MiraLor.MSConnect
{
    public interface IMSConnectService
    {
        /// <summary>
        /// The signed-in user; null when nobody is signed in.
        /// </summary>
        MSConnectUser User { get; }

        /// <summary>
        /// The id under which this device is registered with the account; null when it is not.
        /// </summary>
        string DeviceId { get; }

        IApplicationMode ApplicationMode { get; }
    }
}
