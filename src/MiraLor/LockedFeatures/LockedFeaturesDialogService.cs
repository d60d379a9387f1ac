/*
 * Decides whether a premium feature's prompt must appear and, if so, logs an analytics event and
 * shows it as an information message box. Whether the feature is locked, and its title, message
 * and related-feature keys, all come from the ILockedFeatures given at construction. The caller
 * reads the returned result to learn whether the prompt appeared and whether the feature may still
 * run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MiraLor.Utils.Analytics;
using OfficeSuite.Localization;

namespace MiraLor.LockedFeatures
{
    /// <summary>
    /// Shows the dialog of a locked premium feature: its title, its message and the related
    /// premium features. Purchases cannot be made here, so the dialog only informs.
    /// </summary>
    public class LockedFeaturesDialogService : ILockedFeaturesDialogService
    {
        private readonly ILockedFeatures _lockedFeatures;

        public LockedFeaturesDialogService(ILockedFeatures lockedFeatures)
        {
            // Fails at construction rather than on the first prompt.
            _lockedFeatures = lockedFeatures ?? throw new ArgumentNullException(nameof(lockedFeatures));
        }

        public LockedFeatureDialogResult ShowLockedFeatureDialogIfNeeded(string featureId, Window owner, TriggeredBySource source)
        {
            if (!_lockedFeatures.IsLocked(featureId))
            {
                // Not locked: the shared result reports no dialog and lets the feature run.
                return LockedFeatureDialogResult.NotDisplayed;
            }

            // With LockedFeaturesBase, IsLocked is true only when GetFeature finds the feature, so
            // feature is set here.
            LockedFeature feature = _lockedFeatures.GetFeature(featureId);
            MSGA4Analytics.TrackEvent(LockedFeatureEvents.locked_feature_dialog_shown, new Dictionary<Enum, object>
            {
                { LockedFeatureEventParameters.feature, feature.Id },
                { LockedFeatureEventParameters.triggered_by, source.ToString() }
            });
            ShowDialog(feature, owner ?? Application.Current?.MainWindow);
            return new LockedFeatureDialogResult(true, feature.CanContinueLocked);
        }

        private static void ShowDialog(LockedFeature feature, Window owner)
        {
            // A title key with no translation falls back to the feature id.
            string title = LocalizersRegistry.Localize(feature.TitleKey) ?? feature.Id;
            var lines = new List<string>();
            string message = LocalizersRegistry.Localize(feature.MessageKey);
            if (!string.IsNullOrEmpty(message))
            {
                lines.Add(message);
            }

            // Related keys without text are skipped; a message and two translated related keys
            // give three lines, the last two starting with a bullet.
            foreach (string key in feature.RelatedFeatures)
            {
                string related = LocalizersRegistry.Localize(key);
                if (!string.IsNullOrEmpty(related))
                {
                    lines.Add("\u2022 " + related);
                }
            }

            string text = string.Join(Environment.NewLine, lines);
            // Owner is still null when there is no current application or main window, so the
            // ownerless overload is used.
            if (owner != null)
            {
                MSMessageBox.Show(owner, text, title, MSMessageBoxButton.OK, MSMessageBoxImage.Information);
            }
            else
            {
                MSMessageBox.Show(text, title, MSMessageBoxButton.OK, MSMessageBoxImage.Information, "dialogPremiumFeature");
            }
        }
    }
}
