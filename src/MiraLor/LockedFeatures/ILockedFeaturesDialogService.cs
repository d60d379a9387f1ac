using System.Windows;
using MiraLor.Utils.Analytics;

namespace MiraLor.LockedFeatures
{
    /// <summary>
    /// Shows the dialog of a premium feature when the feature is locked.
    /// </summary>
    public interface ILockedFeaturesDialogService
    {
        /// <summary>
        /// Shows the feature's dialog, over the owner window (the main window when null), when the
        /// feature is locked; does nothing otherwise.
        /// </summary>
        LockedFeatureDialogResult ShowLockedFeatureDialogIfNeeded(string featureId, Window owner, TriggeredBySource source);
    }
}
