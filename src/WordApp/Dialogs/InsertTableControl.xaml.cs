/*
 * Checks the column and row counts of an InsertTableControlViewModel against the range 1 to the
 * view model's maximum. On an error it shows a localized message box, then at idle priority
 * focuses the field in error, selects its content and opens a tooltip repeating the message. It
 * returns true only when both counts are in range and false in every other case, including when no
 * view model is bound.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MiraLor;
using OfficeSuite.Localization;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for InsertTableControl.xaml
    /// </summary>
    public partial class InsertTableControl : UserControl
    {
        public InsertTableControl()
        {
            InitializeComponent();
        }

        public bool ValidateInput()
        {

            var	vm = DataContext as InsertTableControlViewModel;
            if (vm != null)
            {
                // An empty message means no error was found.
                string message = "";
                IInputElement inputElement = null;
                if (vm.NumberColumns < 1 || vm.NumberColumns > vm.MaxColumns)
                {
                    inputElement = xNumberColumns;
                    message = string.Format((LocalizersRegistry.Localize("InsertTableDialog_WrongColumnRange")),vm.MaxColumns); 
                }
                // Runs after the column check and overwrites it, so when both are out of range the
                // rows message and field win: 0 columns and 0 rows report the rows.
                if (vm.NumberRows < 1 || vm.NumberRows > vm.MaxRows)
                {
                    inputElement = xNumberRows;
                    message = string.Format((LocalizersRegistry.Localize("InsertTableDialog_WrongRowRange")), vm.MaxRows);
                }

                if (message != "")
                {
                    string title = LocalizersRegistry.Localize("InsertTableDialogTitle");
                    MSMessageBox.Show(message, title, MSMessageBoxButton.OK, MSMessageBoxImage.Information);
					  // Queued at ApplicationIdle so focus and the tooltip are set once the
					  // dispatcher has finished pending work after the message box.
					  Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
								{
									inputElement.Focus();
									Keyboard.Focus(inputElement);
									// Only a NumericUpDownCtrl gets its text selected and the
									// tooltip; other elements just receive focus.
									if (inputElement is NumericUpDownCtrl)
									{
										(inputElement as NumericUpDownCtrl).SelectAll();

										// Error warning of invalid input (Tooltips, Balloon, ToolPick):
										ToolTip toolTip = new ToolTip();
										toolTip.Content = message;
										toolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
										toolTip.PlacementTarget = inputElement as NumericUpDownCtrl;
										toolTip.Background = new SolidColorBrush(Colors.LightYellow);
										// With StaysOpen false, the tooltip closes on the next
										// click outside it.
										toolTip.StaysOpen = false;
										toolTip.IsOpen = true;
									}
				}));
                }
                else
                {
                    return true;
                }
            }
            // Reached on any error and when the data context is not the expected view model.
            return false;
        }
    }
}
