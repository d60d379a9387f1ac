// Stand-in for the AI assistant's paraphrasing service: what the assistant asks of it.
using System.Threading;
using System.Threading.Tasks;

namespace OfficeSuite.AIAssistant
{
    public interface IParaphraser
    {
        /// <summary>
        /// Rewrites the text in other words.
        /// </summary>
        Task<ParaphraseResult> ParaphraseAsync(string text, CancellationToken cancellationToken);
    }
}
