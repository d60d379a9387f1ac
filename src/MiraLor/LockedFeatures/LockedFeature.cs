using System.Collections.Generic;

namespace MiraLor.LockedFeatures
{
    /// <summary>
    /// A premium feature as registered by LockedFeaturesBase.AddFeature: the resource keys and
    /// image of its prompt and the keys of the related features the prompt lists.
    /// </summary>
    public class LockedFeature
    {
        public LockedFeature(string id, string titleKey, string messageKey, string imageSource,
            IEnumerable<string> relatedFeatures, bool canContinueLocked, bool isFree)
        {
            Id = id;
            TitleKey = titleKey;
            MessageKey = messageKey;
            ImageSource = imageSource;
            RelatedFeatures = new List<string>(relatedFeatures ?? new string[0]);
            CanContinueLocked = canContinueLocked;
            IsFree = isFree;
        }

        public string Id { get; }

        public string TitleKey { get; }

        public string MessageKey { get; }

        public string ImageSource { get; }

        public IReadOnlyList<string> RelatedFeatures { get; }

        /// <summary>
        /// True when the feature still runs, in its limited form (a watermark, for instance), after
        /// the prompt of a locked feature has been shown.
        /// </summary>
        public bool CanContinueLocked { get; }

        /// <summary>
        /// True when the feature is never locked.
        /// </summary>
        public bool IsFree { get; }
    }
}
