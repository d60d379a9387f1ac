// Stand-in for the AI assistant's paraphraser, which sends the text to the AI proxy server with
// the signed-in account's token. There is no server and nobody is signed in here: every request
// answers that the service is not available. It opens no connection.
using System.Threading;
using System.Threading.Tasks;

namespace OfficeSuite.AIAssistant.Implementation
{
    public class MSConnectParaphraser : IParaphraser
    {
        /// <summary>
        /// The resource key of the message that the AI assistant is not available.
        /// </summary>
        public const string ServiceNotAvailableKey = "AIAssistantServiceNotAvailable";

        /// <summary>
        /// The proxy address and the account's credentials are not used: no request is made.
        /// </summary>
        public MSConnectParaphraser(string apiUrl, string account, string clientId, string token, string deviceId)
        {
        }

        public Task<ParaphraseResult> ParaphraseAsync(string text, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.FromCanceled<ParaphraseResult>(cancellationToken);
            }

            return Task.FromResult(ParaphraseResult.Failure(ServiceNotAvailableKey));
        }
    }
}
