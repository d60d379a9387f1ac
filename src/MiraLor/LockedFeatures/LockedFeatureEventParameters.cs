namespace MiraLor.LockedFeatures
{
    /// <summary>
    /// The parameters of the locked features' analytics events.
    /// </summary>
    public enum LockedFeatureEventParameters
    {
        feature,
        triggered_by
    }
}
