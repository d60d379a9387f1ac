// Stand-in for the account and sign-in service (the connection to the account server). There is
// no account server here: nobody is ever signed in, the device is not registered, and the
// application mode is the free mode of the purchases stand-in. It opens no connection.
using QuareFen.Office.AppMode;

namespace MiraLor.MSConnect
{
    public class MSConnect : IMSConnectService
    {
        private static readonly MSConnect _instance = new MSConnect();

        protected MSConnect()
        {
            ApplicationMode = new ApplicationMode();
        }

        /// <summary>
        /// The one connection of the application.
        /// </summary>
        public static MSConnect Instance => _instance;

        /// <summary>
        /// Always null: nobody is signed in.
        /// </summary>
        public MSConnectUser User => null;

        /// <summary>
        /// Always null: the device is not registered.
        /// </summary>
        public string DeviceId => null;

        public IApplicationMode ApplicationMode { get; }
    }
}
