/*
 * Code-behind for a style-editing control that keeps keyboard focus in the style-name box while
 * the view model reports the name as a duplicate, showing an error message each time focus tries
 * to leave.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuareFen.Wpf.Dialogs;
using MiraLor;
using WordApp.Dialogs.StyleEdit.ViewModels;
using OfficeSuite.Localization;

namespace WordApp.Dialogs.StyleEdit.Controls
{
    public partial class EditStyleControl : UserControl
    {
        public EditStyleControl()
        {
            InitializeComponent();
        }

        public StyleEditViewModel ViewModel => DataContext as StyleEditViewModel;

        private void XStyleName_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // ViewModel is null unless the DataContext is a StyleEditViewModel.
            if (ViewModel.IsNameDuplicate)
            {
                // if duplicate style
                if (!(e.NewFocus is Button newButton) || !newButton.IsCancel)
                {
                    ShowDuplicateMessage();

                    xStyleName.SelectAll();
                    // Marking the preview event handled cancels the focus change; focus moving to
                    // a Cancel button is let through so the edit can still be abandoned.
                    e.Handled = true;
                }
            }
        }

        private void ShowDuplicateMessage()
        {
            MSMessageBox.Show(
                MSApplication.Current.MainWindow,
                LocalizersRegistry.Localize("NewStyleDialog_StyleAlreadyExists"),
                LocalizersRegistry.Localize("ErrorTitle"),
                MSMessageBoxButton.OK,
                MSMessageBoxImage.Error);
        }
    }
}
