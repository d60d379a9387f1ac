namespace MiraLor.LockedFeatures
{
    /// <summary>
    /// What ShowLockedFeatureDialogIfNeeded did: whether the dialog of a locked feature was shown,
    /// and whether the feature may still run in its limited form.
    /// </summary>
    public class LockedFeatureDialogResult
    {
        public static readonly LockedFeatureDialogResult NotDisplayed = new LockedFeatureDialogResult(false, true);

        public LockedFeatureDialogResult(bool isDisplayed, bool canContinue)
        {
            IsDisplayed = isDisplayed;
            CanContinue = canContinue;
        }

        /// <summary>
        /// True when the feature was locked and its dialog was shown.
        /// </summary>
        public bool IsDisplayed { get; }

        /// <summary>
        /// True when the feature may run: it was not locked, or it runs locked in a limited form.
        /// </summary>
        public bool CanContinue { get; }
    }
}
