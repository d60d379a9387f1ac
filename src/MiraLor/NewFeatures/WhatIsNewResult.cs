namespace MiraLor.NewFeatures
{
    /// <summary>
    /// The answer to a "what is new" request: whether a page is available, and its address.
    /// </summary>
    public class WhatIsNewResult
    {
        public static readonly WhatIsNewResult NotAvailable = new WhatIsNewResult(false, null);

        public WhatIsNewResult(bool isAvailable, string url)
        {
            IsAvailable = isAvailable;
            Url = url;
        }

        public bool IsAvailable { get; }

        /// <summary>
        /// The address of the page; null when none is available.
        /// </summary>
        public string Url { get; }
    }
}
