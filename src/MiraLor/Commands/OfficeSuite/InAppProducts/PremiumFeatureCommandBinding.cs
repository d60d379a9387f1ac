using System.Windows.Input;
using MiraLor;
using MiraLor.LockedFeatures;
using MiraLor.Utils.Analytics;

namespace OfficeSuite.InAppProducts
{
    /// <summary>
    /// A command binding for a premium feature. Before the command runs, a locked feature shows
    /// its dialog instead, and the command runs only when the feature can continue locked. The handlers added to the binding
    /// after it was created run only when the command may run.
    /// </summary>
    public class PremiumFeatureCommandBinding : CommandBinding
    {
        public PremiumFeatureCommandBinding(ICommand command, string premiumFeatureId)
            : base(command)
        {
            PremiumFeatureId = premiumFeatureId;
            PreviewExecuted += OnPreviewExecuted;
        }

        public PremiumFeatureCommandBinding(ICommand command, string premiumFeatureId,
            ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute)
            : base(command, executed, canExecute)
        {
            PremiumFeatureId = premiumFeatureId;
            PreviewExecuted += OnPreviewExecuted;
        }

        /// <summary>
        /// The id under which the feature is registered with the locked features.
        /// </summary>
        public string PremiumFeatureId { get; }

        private void OnPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            ILockedFeatures lockedFeatures = MSApplication.Current?.LockedFeatures;
            if (lockedFeatures == null)
            {
                return;
            }

            var result = new LockedFeaturesDialogService(lockedFeatures)
                .ShowLockedFeatureDialogIfNeeded(PremiumFeatureId, null, TriggeredBySource.RibbonButton);
            if (!result.CanContinue)
            {
                // Handled stops the command: the later handlers and Executed do not run.
                e.Handled = true;
            }
        }
    }
}
