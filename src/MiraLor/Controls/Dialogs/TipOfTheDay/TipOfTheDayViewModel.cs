using System.Collections.Generic;
using System.Linq;
using OfficeSuite.Localization;

namespace MiraLor.Controls.Dialogs.TipOfTheDay
{
    /// <summary>
    /// One tip of the day: its image, its title and message, the premium feature it points to and
    /// the related features it lists.
    /// </summary>
    public class TipOfTheDayViewModel : ViewModelBase
    {
        public TipOfTheDayViewModel(string imageSource, string titleKey, string messageKey, string featureId,
            IEnumerable<string> relatedFeatures, bool isFree)
        {
            ImageSource = imageSource;
            TitleKey = titleKey;
            MessageKey = messageKey;
            FeatureId = featureId;
            RelatedFeatureKeys = (relatedFeatures ?? Enumerable.Empty<string>()).ToList();
            IsFree = isFree;
        }

        public string ImageSource { get; }

        public string TitleKey { get; }

        public string MessageKey { get; }

        /// <summary>
        /// The id of the premium feature the tip presents.
        /// </summary>
        public string FeatureId { get; }

        public IReadOnlyList<string> RelatedFeatureKeys { get; }

        /// <summary>
        /// True for a tip about a feature that is not premium.
        /// </summary>
        public bool IsFree { get; }

        public string Title => LocalizersRegistry.Localize(TitleKey) ?? TitleKey;

        public string Message => LocalizersRegistry.Localize(MessageKey) ?? MessageKey;

        /// <summary>
        /// The texts of the related features; a key without text is left out.
        /// </summary>
        public IEnumerable<string> RelatedFeatures =>
            RelatedFeatureKeys.Select(LocalizersRegistry.Localize).Where(text => !string.IsNullOrEmpty(text)).ToList();
    }
}
