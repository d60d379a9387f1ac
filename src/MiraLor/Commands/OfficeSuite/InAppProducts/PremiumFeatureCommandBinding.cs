using System.Windows.Input;
using MiraLor;
using MiraLor.LockedFeatures;

namespace OfficeSuite.InAppProducts
{
    /// <summary>
    /// A command binding for a premium feature. Before the command runs, the application's locked
    /// features are asked for the feature: a locked feature shows its prompt instead, and the
    /// command runs only when the feature can continue locked. The handlers added to the binding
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
            if (lockedFeatures != null && !lockedFeatures.RequestFeature(PremiumFeatureId))
            {
                // Handled stops the command: the later handlers and Executed do not run.
                e.Handled = true;
            }
        }
    }
}
