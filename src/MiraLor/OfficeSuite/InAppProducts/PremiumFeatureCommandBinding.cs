using System.Windows.Input;
using MiraLor;
using MiraLor.LockedFeatures;
using MiraLor.Utils.Analytics;

namespace OfficeSuite.InAppProducts
{
    /// <summary>
    /// A command binding for a premium feature. Before the command runs, a locked feature shows
    /// its dialog instead, and the command runs only when the feature can continue locked; with
    /// no locked features to ask, it does not run. Built with a handler, the binding runs it as
    /// its Executed handler; built without one, the PreviewExecuted handlers added to the binding
    /// after it was created run only when the command may run (they check Handled).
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
            : base(command)
        {
            // A PreviewExecuted handler would leave the event handled, and Executed would never
            // be raised: the check runs in Executed itself.
            PremiumFeatureId = premiumFeatureId;
            CanExecute += canExecute;
            Executed += (sender, e) =>
            {
                if (CanContinue())
                {
                    executed(sender, e);
                }
            };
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

            if (!CanContinue())
            {
                // Handled stops the command: the later handlers, which check Handled, do not run.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shows the dialog of a locked feature; true when the command may run.
        /// </summary>
        private bool CanContinue()
        {
            ILockedFeatures lockedFeatures = MSApplication.Current?.LockedFeatures;
            return lockedFeatures != null && new LockedFeaturesDialogService(lockedFeatures)
                .ShowLockedFeatureDialogIfNeeded(PremiumFeatureId, null, TriggeredBySource.RibbonButton).CanContinue;
        }
    }
}
