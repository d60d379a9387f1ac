using System.Windows.Controls;
using MiraLor.Dialogs;
using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// A yes/no question with a "Don't ask again" check box; the result says both the answer and
    /// whether the box was checked.
    /// </summary>
    public static class MSMessageBoxDontAskAgain
    {
        /// <summary>
        /// Closing the window without answering counts as No, asked again.
        /// </summary>
        public static MSMessageBoxDontAskAgainResult Show(string message, string caption)
        {
            var dialog = new ButtonsDialogWindow<bool>(message, caption, false);
            var dontAskAgain = new CheckBox
            {
                Content = LocalizersRegistry.Localize("MessageBox_DontAskAgain"),
                Margin = new System.Windows.Thickness(0, 12, 0, 0),
            };
            dialog.AddBody(dontAskAgain);
            dialog.AddButton(LocalizersRegistry.Localize("GeneralDialog_Yes"), true, isDefault: true);
            dialog.AddButton(LocalizersRegistry.Localize("GeneralDialog_No"), false, isCancel: true);
            dialog.ShowDialog();

            bool dontAsk = dontAskAgain.IsChecked == true;
            if (dialog.Result)
            {
                return dontAsk ? MSMessageBoxDontAskAgainResult.YesAndDontAsk : MSMessageBoxDontAskAgainResult.YesButAskAgain;
            }

            return dontAsk ? MSMessageBoxDontAskAgainResult.NoAndDontAsk : MSMessageBoxDontAskAgainResult.NoButAskAgain;
        }
    }
}
