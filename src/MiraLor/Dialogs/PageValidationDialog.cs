using MiraLor.Dialogs;
using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// Warns that some margins are outside the printer's printable area and lets the user fix
    /// them (YesToAll), keep them (Yes) or go back (Cancel).
    /// </summary>
    public static class PageValidationDialog
    {
        /// <summary>
        /// Closing the window without answering counts as Cancel.
        /// </summary>
        public static MSMessageBoxResult Show(string message, string caption)
        {
            var dialog = new ButtonsDialogWindow<MSMessageBoxResult>(message, caption, MSMessageBoxResult.Cancel);
            dialog.AddButton(LocalizersRegistry.Localize("PageValidationDialog_Fix"), MSMessageBoxResult.YesToAll, isDefault: true);
            dialog.AddButton(LocalizersRegistry.Localize("PageValidationDialog_Ignore"), MSMessageBoxResult.Yes);
            dialog.AddButton(LocalizersRegistry.Localize("GeneralDialog_Cancel"), MSMessageBoxResult.Cancel, isCancel: true);
            dialog.ShowDialog();
            return dialog.Result;
        }
    }
}
