/*
 * Checks the page width and height held by a SectionPropertiesViewModel data context before the
 * page setup dialog accepts them. ValidateInput asks the view model for a status. For a width or
 * height that does not fit, it shows a localized error box, then, at application-idle priority,
 * focuses the matching numeric field, selects its text and opens a tooltip repeating the message.
 * It returns true for any other status, and false on a failure.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MiraLor;
using quarefen.wordbe;
using OfficeSuite.Localization;
using WordApp.DocProperties;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for PaperSizeControl.xaml
    /// </summary>
    public partial class PaperSizeControl
    {
        public PaperSizeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false, with no message, when DataContext is not a SectionPropertiesViewModel.
        /// </summary>
        public bool ValidateInput()
        {
            if (DataContext is SectionPropertiesViewModel vm)
            {
                InputValidation status = vm.Validate();

                NumericUpDownCtrl errorControl = null;

                switch (status)
                {
                    case InputValidation.HorizontalNotFit:
                        errorControl = WidthComboBox;
                        break;
                    case InputValidation.VerticalNotFit:
                        errorControl = HeightComboBox;
                        break;
                    default:
                        return true;
                };

                string caption = LocalizersRegistry.Localize("PageSetupDialog_Title");
                // The resource key is built from the enum name, so HorizontalNotFit becomes
                // PageSetupDialog_HorizontalNotFit, and each handled status needs a matching
                // resource.
                string message = LocalizersRegistry.Localize(string.Format("PageSetupDialog_{0}", status));

                MSMessageBox.Show(message, caption,
                        MSMessageBoxButton.OK,
                        MSMessageBoxImage.Error);

                // Queued at ApplicationIdle priority, so the focus, selection and tooltip run only
                // after the dispatcher has handled higher-priority work.
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
                {
                    errorControl.Focus();
                    Keyboard.Focus(errorControl);
                    errorControl.TextBoxCtrl.SelectAll();

                    ToolTip tooltip = new ToolTip();
                    tooltip.Content = message;
                    tooltip.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                    tooltip.PlacementTarget = errorControl.TextBoxCtrl;
                    tooltip.Background = new SolidColorBrush(Colors.LightYellow);
                    tooltip.StaysOpen = false;
                    tooltip.IsOpen = true;
                }));
            }

            return false;
        }
    }
}
