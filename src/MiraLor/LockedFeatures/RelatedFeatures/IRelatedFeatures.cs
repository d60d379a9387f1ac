using System.Collections.Generic;

namespace MiraLor.LockedFeatures.RelatedFeatures
{
    /// <summary>
    /// Gives, for a premium feature id, the resource keys of the other premium features that its
    /// prompt or tip lists.
    /// </summary>
    public interface IRelatedFeatures
    {
        IEnumerable<string> GetRelatedFeatures(string featureId);
    }
}
