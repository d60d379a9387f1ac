namespace MiraLor.LockedFeatures
{
    /// <summary>
    /// The analytics events of the locked features.
    /// </summary>
    public enum LockedFeatureEvents
    {
        locked_feature_dialog_shown
    }
}
