/*
 * Code-behind for the style editing window. The constructor hands the shared view model to the
 * bindings and passes the preview drawer's size and margins into that view model, converted to
 * twips. The command handlers forward list actions either to the view model or to the editor
 * commands. The public constructor depends on the private one running InitializeComponent first,
 * because it reads the preview drawer that the XAML creates.
 */
using System;
using System.Windows;
using System.Windows.Input;
using quarefen;
using quarefen.MeasureTypes;
using quarefen.wordbe;
using QuareFen;
using QuareFen.Wpf.Dialogs;
using OfficeSuite.Localization;
using WordApp.Dialogs.StyleEdit.ViewModels;

namespace WordApp.Dialogs.StyleEdit.Views
{
    /// <summary>
    /// Interaction logic for EditStyleDialog.xaml
    /// </summary>
    public partial class EditStyleDialog : DialogWindow
    {

        public StyleEditViewModel ViewModel { get; private set; }

        private EditStyleDialog()
        {
            this.InitializeComponent();
        }

        public EditStyleDialog(StyleEditViewModel viewModel)
            : this()
        {
            this.ViewModel = viewModel;
            this.DataContext = viewModel;

            // The drawer reports sizes in the units ipToTwips accepts, but the view model takes
            // whole twips. Each value is therefore converted and then rounded by Convert.ToInt32,
            // which rounds to the nearest integer with halves going to even.
            PixelsTwipsAndIPs pixelsTwipsAndIps = this.ViewModel.WordBasePresenterViewModel.PixelsAndIPs;

            (double Width, double Height, double LeftMargin, double TopMargin) = this.xEditStyleControl.xPreviewDrawer.GetPreviewSize();


            // Shows the previous, current and next paragraphs, unlike the single-line preview of
            // the new-style dialog.
            this.ViewModel.PreviewDisplayType = StylePreviewDrawerParameters.PreviewDisplayType.PrevCurrentAndNextParagraphs;

            this.ViewModel.PreviewWidth = new Twips(Convert.ToInt32(pixelsTwipsAndIps.ipToTwips(Width)));
            this.ViewModel.PreviewHeight = new Twips(Convert.ToInt32(pixelsTwipsAndIps.ipToTwips(Height)));
            this.ViewModel.PreviewTopMargin = new Twips(Convert.ToInt32(pixelsTwipsAndIps.ipToTwips(TopMargin)));
            this.ViewModel.PreviewLeftMargin = new Twips(Convert.ToInt32(pixelsTwipsAndIps.ipToTwips(LeftMargin)));
        }

        private void XOkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CommandBinding_ApplyList_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            this.ViewModel.StyleEditListsViewModel.ApplyList(e.Parameter);
            // The preview is redrawn after the list is applied, so it reflects the new list.
            this.ViewModel.UpdatePreview();
        }

        private void CommandBinding_ApplyList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void CommandBinding_RemoveList_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            this.ViewModel.WordBasePresenterViewModel.DocumentEditorCommands.RemoveLibraryList(e.Parameter);
        }

        private void CommandBinding_RemoveList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void CommandBinding_DefineNewMultilevelList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // INVOKE IN DISPATCHER
            // So when the "Define new list" dialog is closed the element that tied on "Define new list" to have "tab" oportunity
            // is removed on next iteration
            // Otherwise the strange things can happen: 
            // - the focus could remuain on ComboBox insted to go on next elemnt
            // - the "List 2" element get selecte instead of "List1"
            this.Dispatcher.Invoke(
                () =>
                {
                    // ContextIdle priority queues this behind pending input, layout and render
                    // work, so the list dialog opens only once the command source has settled.
                    this.ViewModel.StyleEditListsViewModel.DefineNewList(ListState.Multilevel);
                },
                System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        private void CommandBinding_DefineNewMultilevelList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
    }
}
