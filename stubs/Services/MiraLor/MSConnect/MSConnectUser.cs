// Stand-in for the account and sign-in service: the signed-in user's account. Nobody ever signs
// in here, so no instance is ever handed out by MSConnect.
namespace MiraLor.MSConnect
{
    public class MSConnectUser
    {
        public MSConnectUser(string account, string token)
        {
            Account = account;
            Token = token;
        }

        /// <summary>
        /// The account name (e-mail address) of the user.
        /// </summary>
        public string Account { get; }

        /// <summary>
        /// The access token the account's services are called with.
        /// </summary>
        public string Token { get; }
    }
}
