/*
 * Settings menu action that asks for confirmation in a yes/no warning box. Only on Yes does it
 * clear the stored Word document defaults through the running application.
 */
using System.Windows.Input;
using MiraLor;
using MiraLor.Controls.FileMenuWindow.Settings.ViewModels;
using OfficeSuite.Localization;

namespace WordApp.ViewModels.FileMenu.Settings
{
    public class ResetDefaultsViewModel : ActionItemViewModel
    {
        public ResetDefaultsViewModel() : base(LocalizersRegistry.Localize("miSettingsResetDefaults"), "ResetDocument")
        {
            ActionCommand = new Prism.Commands.DelegateCommand(ResetDefaults);
        }

        public override ICommand ActionCommand { get; set; }

        private void ResetDefaults()
        {
            var messageBoxResult = MSMessageBox.Show(LocalizersRegistry.Localize("miSettingsMessageDefaultsMessage"),
                LocalizersRegistry.Localize("miSettingsMessageResetDefaultsLabel"), MSMessageBoxButton.YesNo, MSMessageBoxImage.Warning);

            // Any answer other than Yes leaves the defaults unchanged.
            if (messageBoxResult == MSMessageBoxResult.Yes)
            {
                App.Current.ClearWordDocumentDefaults();
            }
        }

    }
}
