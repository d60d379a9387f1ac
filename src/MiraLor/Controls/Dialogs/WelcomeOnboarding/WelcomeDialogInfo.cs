using System.Collections.Generic;

namespace MiraLor.Controls.Dialogs.WelcomeOnboarding
{
    /// <summary>
    /// What the welcome screen shows: its title key, its image name and the paid features it
    /// lists, in order.
    /// </summary>
    public class WelcomeDialogInfo
    {
        public WelcomeDialogInfo(string titleKey, string imageName, IList<PaidFeature> paidFeatures)
        {
            TitleKey = titleKey;
            ImageName = imageName;
            PaidFeatures = new List<PaidFeature>(paidFeatures ?? new PaidFeature[0]);
        }

        public string TitleKey { get; }

        public string ImageName { get; }

        public IReadOnlyList<PaidFeature> PaidFeatures { get; }
    }
}
