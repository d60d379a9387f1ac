/*
 * Checks paragraph indentation and spacing from a ParagraphPropertiesViewModel data context and
 * sends the user to the first field that fails. ValidateInput maps each failure status from the
 * view model to one input control and one localized message. It shows the message in an error box
 * and queues focus onto that control at application-idle priority. The paragraph properties dialog
 * calls it before accepting OK, Set As Default or Tabs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Fluent;
using quarefen.wordbe;
using OfficeSuite.Wpf.Controls.Rulers;
using OfficeSuite.Localization;
using MiraLor;
using WordApp.DocProperties;

namespace WordApp.Dialogs
{
    /// <summary>
    /// Interaction logic for ParagraphSpacing.xaml
    /// </summary>
    public partial class ParagraphSpacing
    {
        public ParagraphSpacing()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only for ValidParagraph, and every other path returns false, including a
        /// data context of another type.
        /// </summary>
        public bool ValidateInput()
        {

            if (this.DataContext is ParagraphPropertiesViewModel vm)
            {
                InputParagraphValidation status = vm.ValidateParagraphProperties();

                if (status == InputParagraphValidation.ValidParagraph)
                {
                    return true; // OK !!
                }
                else
                {
                    var message = "";
                    IInputElement errorControl = null;
                    // A status with no case here leaves message empty and errorControl null, so
                    // nothing is shown and the method still returns false.
                    switch (status)
                    {
                        case InputParagraphValidation.FirstLineNotFit:
                            errorControl = SpecialByCombo;
                            message = LocalizersRegistry.Localize("ParagraphDialog_FirstLineNotFit");
                            break;
                        case InputParagraphValidation.LeftIndentNotFit:
                            errorControl = IndentationLeftCombo;
                            message = LocalizersRegistry.Localize("ParagraphDialog_LeftIndentNotFit");
                            break;
                        case InputParagraphValidation.RightIndentNotFit:
                            errorControl = IndentationRight;
                            message = LocalizersRegistry.Localize("ParagraphDialog_RightIndentNotFit");
                            break;
                        case InputParagraphValidation.LineSpacingNotFit:
                            errorControl = PTCtrl;
                            // Line spacing failures point at PTCtrl, and their message key speaks
                            // of a range, unlike the other NotFit keys.
                            message = LocalizersRegistry.Localize("ParagraphDialog_LineSpacingNotInRange");
                            break;
                        case InputParagraphValidation.SpaceAfterNotFit:
                            errorControl = SpacingBelowCtrl;
                            message = LocalizersRegistry.Localize("ParagraphDialog_SpaceAfterNotFit");
                            break;
                        case InputParagraphValidation.SpaceBeforeNotFit:
                            errorControl = SpacingAboveCtrl;
                            message = LocalizersRegistry.Localize("ParagraphDialog_SpaceBeforeNotFit");
                            break;
                    };
                    // The empty-message check also keeps the queued lambda from running with a
                    // null errorControl.
                    if (!string.IsNullOrEmpty(message))
                    {
                        string caption = LocalizersRegistry.Localize("ParagraphDialog_Title");

                        MSMessageBox.Show(message, caption, MSMessageBoxButton.OK, MSMessageBoxImage.Error);

                        // Deferred to ApplicationIdle priority, so it runs only after the
                        // dispatcher has processed higher-priority work queued by the click and
                        // the message box.
                        Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
                        {
                            errorControl.Focus();
                            Keyboard.Focus(errorControl);
                            // Only NumericUpDownCtrl fields get text selection and a tooltip.
                            // Other inputs only receive focus.
                            if (errorControl is NumericUpDownCtrl)
                            {
                                (errorControl as NumericUpDownCtrl).TextBoxCtrl.SelectAll();

                                // Opened through IsOpen in the initializer and anchored above the
                                // field's inner text box, it shows the same text as the error box.
                                ToolTip tooltip = new ToolTip
                                {
                                    Content = message,
                                    Placement = System.Windows.Controls.Primitives.PlacementMode.Top,
                                    PlacementTarget = (errorControl as NumericUpDownCtrl).TextBoxCtrl,
                                    Background = new SolidColorBrush(Colors.LightYellow),
                                    StaysOpen = false,
                                    IsOpen = true
                                };
                            }
                        }));
                    }
                }
            }
            return false;
        }
    }
}
