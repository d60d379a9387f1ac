/*
 * Code-behind for the new-style window, which either accepts a style name or hands the same view
 * model on to the full edit dialog. Its own ShowDialog hides the base one, so only calls made
 * through this type run the follow-up edit dialog and fill the hidden DialogResult. When the edit
 * button was used, the edit dialog's result becomes this dialog's result.
 */
using System;
using System.Windows;
using quarefen;
using quarefen.MeasureTypes;
using quarefen.wordbe;
using QuareFen.Wpf.Dialogs;
using OfficeSuite.Localization;
using WordApp.Dialogs.StyleEdit.ViewModels;

namespace WordApp.Dialogs.StyleEdit.Views
{
    public partial class NewStyleDialog : DialogWindow
    {

        public StyleEditViewModel ViewModel { get; private set; }

        public bool OpenEditStyleDialog { get; private set; }

        /// <summary>
        /// Hides the base property behind a public getter that only this class and subclasses can
        /// set. The OK handler writes base.DialogResult, and ShowDialog copies the final value
        /// here.
        /// </summary>
        public new bool? DialogResult { get; protected set; }
        private NewStyleDialog()
        {
            this.InitializeComponent();
        }

        public NewStyleDialog(StyleEditViewModel viewModel)
            : this()
        {
            this.ViewModel = viewModel;
            this.DataContext = viewModel;

            PixelsTwipsAndIPs pixelsTwipsAndIps = this.ViewModel.WordBasePresenterViewModel.PixelsAndIPs;

            (double Width, double Height, double LeftMargin, double TopMargin) = this.xNewStyleControl.xPreviewDrawer.GetPreviewSize();

            // A single line is enough here; the edit dialog uses a three-paragraph preview
            // instead.
            this.ViewModel.PreviewDisplayType = StylePreviewDrawerParameters.PreviewDisplayType.SingleLine;
            this.ViewModel.PreviewWidth = new Twips(Convert.ToInt32(pixelsTwipsAndIps.ipToTwips(Width)));
            this.ViewModel.PreviewHeight = new Twips(Convert.ToInt32(pixelsTwipsAndIps.ipToTwips(Height)));
            this.ViewModel.PreviewTopMargin = new Twips(Convert.ToInt32(pixelsTwipsAndIps.ipToTwips(TopMargin)));
            this.ViewModel.PreviewLeftMargin = new Twips(Convert.ToInt32(pixelsTwipsAndIps.ipToTwips(LeftMargin)));

            this.Title = LocalizersRegistry.Localize(this.ViewModel.NewStyleWindowTitleStringKey);
        }

        private void XOkButton_Click(object sender, RoutedEventArgs e)
        {
            // A duplicate name shows an error and returns without closing, so the user can change
            // the name.
            if (this.ViewModel.IsNameDuplicate)
            {
                MiraLor.MSMessageBox.Show(MiraLor.MSApplication.Current.MainWindow,
                    LocalizersRegistry.Localize("NewStyleDialog_StyleAlreadyExists"),
                    LocalizersRegistry.Localize("ErrorTitle"),
                    MiraLor.MSMessageBoxButton.OK,
                     MiraLor.MSMessageBoxImage.Error);
                return;
            }

            base.DialogResult = true;
            this.Close();
        }

        private void XEditStyleButton_Click(object sender, RoutedEventArgs e)
        {
            this.OpenEditStyleDialog = true;
            this.Close();
        }

        public new bool? ShowDialog()
        {
            // Cleared before each showing so that a flag left from an earlier run cannot reopen
            // the edit dialog.
            this.OpenEditStyleDialog = false;
            base.ShowDialog();

            if (this.OpenEditStyleDialog)
            {
                WordApp.Dialogs.StyleEdit.Views.EditStyleDialog editStyleDialog = new WordApp.Dialogs.StyleEdit.Views.EditStyleDialog(this.ViewModel);
                return this.DialogResult = editStyleDialog.ShowDialog();
            }

            return this.DialogResult = base.DialogResult;
        }
    }
}
