using System.Collections.Generic;
using MiraLor.LockedFeatures.RelatedFeatures;

namespace MiraLor.LockedFeatures
{
    /// <summary>
    /// Base of an application's related-features map; the application answers for its own
    /// feature ids.
    /// </summary>
    public abstract class CommonRelatedFeatures : IRelatedFeatures
    {
        public abstract IEnumerable<string> GetRelatedFeatures(string featureId);
    }
}
