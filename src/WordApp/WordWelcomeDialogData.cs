/*
 * Holds the Word app's welcome dialog content: a title key, a second name argument, and three paid
 * features, each made of a feature key and a description key.
 */
using MiraLor.Controls.Dialogs.WelcomeOnboarding;
using System.Collections.Generic;

namespace WordApp
{
    public class WordWelcomeDialogData : IWelcomeDialogData
    {
        /// <summary>
        /// Created once with the instance; the getter always returns that same object.
        /// </summary>
        public WelcomeDialogInfo DialogInfo { get; } = new WelcomeDialogInfo(
            "DocumentsWelcomeOBTitle",
            "OB_Documents",
            new List<PaidFeature>
            {
                new PaidFeature("DocumentsWelcomeOBCreatorFeature", "DocumentsWelcomeOBCreatorDescription"),
                new PaidFeature("DocumentsWelcomeOBMultipleDocsFeature", "DocumentsWelcomeOBMultipleDocsDescription"),
                new PaidFeature("DocumentsWelcomeOBDriveAccessFeature", "DocumentsWelcomeOBDriveAccessDescription"),
            });
    }
}
