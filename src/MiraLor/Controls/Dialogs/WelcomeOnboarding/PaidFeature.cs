namespace MiraLor.Controls.Dialogs.WelcomeOnboarding
{
    /// <summary>
    /// A paid feature listed on the welcome screen: the resource keys of its name and description.
    /// </summary>
    public class PaidFeature
    {
        public PaidFeature(string nameKey, string descriptionKey)
        {
            NameKey = nameKey;
            DescriptionKey = descriptionKey;
        }

        public string NameKey { get; }

        public string DescriptionKey { get; }
    }
}
