using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraLor.LockedFeatures
{
    /// <summary>
    /// Base of an application's premium features. The application registers each feature in
    /// RegisterFeatures; a registered feature that is not free stays locked until the application
    /// mode is premium, which takes a purchase.
    /// </summary>
    public abstract class LockedFeaturesBase : ILockedFeatures
    {
        private readonly object _sync = new object();
        private List<LockedFeature> _features;

        /// <summary>
        /// Registers the application's features through AddFeature. Called once, on first use, so
        /// that the subclass's fields are set by then.
        /// </summary>
        protected abstract void RegisterFeatures();

        public LockedFeature GetFeature(string featureId)
        {
            return EnsureFeatures().FirstOrDefault(f => f.Id == featureId);
        }

        public bool IsLocked(string featureId)
        {
            var feature = GetFeature(featureId);
            return feature != null && !feature.IsFree && !IsPremium;
        }

        /// <summary>
        /// True when the application mode unlocks premium features.
        /// </summary>
        protected virtual bool IsPremium => MSConnect.MSConnect.Instance.ApplicationMode.IsPremium;

        /// <summary>
        /// Registers a feature; a feature registered again under the same id replaces the first.
        /// </summary>
        protected void AddFeature(string featureId, string titleKey, string messageKey, string imageSource,
            IEnumerable<string> relatedFeatures, bool canContinueLocked, bool isFree)
        {
            if (string.IsNullOrEmpty(featureId))
            {
                throw new ArgumentException("A feature needs an id.", nameof(featureId));
            }

            _features.RemoveAll(f => f.Id == featureId);
            _features.Add(new LockedFeature(featureId, titleKey, messageKey, imageSource, relatedFeatures,
                canContinueLocked, isFree));
        }

        /// <summary>
        /// The related features listed for converting Apple iWork files, shared by the
        /// applications that open them.
        /// </summary>
        protected IEnumerable<string> GetConvertAppleiWorkFilesRelatedFeatures()
        {
            return new List<string>()
            {
                "ExportToPdfPremiumRelatedFeatureDialogMessage",
                "PrintDocumentPremiumRelatedFeatureDialogMessage",
                "EncryptAndProtectDocumentsRelatedFeatureText",
                "ExpandDriveStorageRelatedFeatureText"
            };
        }

        private List<LockedFeature> EnsureFeatures()
        {
            lock (_sync)
            {
                if (_features == null)
                {
                    _features = new List<LockedFeature>();
                    RegisterFeatures();
                }

                return _features;
            }
        }
    }
}
