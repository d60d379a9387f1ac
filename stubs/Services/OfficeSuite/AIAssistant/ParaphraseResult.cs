// Stand-in for the AI assistant's paraphrasing service: its answer, either the rewritten text or
// the reason there is none.
namespace OfficeSuite.AIAssistant
{
    public class ParaphraseResult
    {
        private ParaphraseResult(string text, string errorMessageKey)
        {
            Text = text;
            ErrorMessageKey = errorMessageKey;
        }

        public static ParaphraseResult Success(string text) => new ParaphraseResult(text, null);

        public static ParaphraseResult Failure(string errorMessageKey) => new ParaphraseResult(null, errorMessageKey);

        public bool IsSuccess => ErrorMessageKey == null;

        /// <summary>
        /// The rewritten text; null on failure.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// The resource key of the message that says why there is no text; null on success.
        /// </summary>
        public string ErrorMessageKey { get; }
    }
}
