namespace MiraLor.LockedFeatures
{
    /// <summary>
    /// The premium features of an application and whether each is locked for the current user.
    /// </summary>
    public interface ILockedFeatures
    {
        /// <summary>
        /// The feature registered under the id, or null.
        /// </summary>
        LockedFeature GetFeature(string featureId);

        /// <summary>
        /// True when the feature is registered, not free, and the application is not premium.
        /// </summary>
        bool IsLocked(string featureId);
    }
}
