using System.Threading;
using System.Threading.Tasks;

namespace MiraLor.NewFeatures
{
    /// <summary>
    /// Finds the "what is new" page of a product in a language.
    /// </summary>
    public abstract class WhatIsNewFeatures
    {
        public abstract Task<WhatIsNewResult> TryGetUrl(string language, CancellationToken cancellationToken);

        /// <summary>
        /// The page of the product in the language. The pages live on the product's web server,
        /// which this build does not contact, so the answer is that no page is available; a
        /// cancelled request ends cancelled.
        /// </summary>
        protected Task<WhatIsNewResult> TryGetUrlCore(string product, string language, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.FromCanceled<WhatIsNewResult>(cancellationToken);
            }

            return Task.FromResult(WhatIsNewResult.NotAvailable);
        }
    }
}
