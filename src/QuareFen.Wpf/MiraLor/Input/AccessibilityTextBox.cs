using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiraLor.Input
{
    /// <summary>
    /// The focusable element that stands for the document's text: while it holds keyboard focus,
    /// the focus is in the document, and the keyboard and input method deliver text to it.
    /// </summary>
    public class AccessibilityTextBox : Control
    {
        static AccessibilityTextBox()
        {
            FocusableProperty.OverrideMetadata(typeof(AccessibilityTextBox), new FrameworkPropertyMetadata(true));
            FocusVisualStyleProperty.OverrideMetadata(typeof(AccessibilityTextBox), new FrameworkPropertyMetadata(null));
            InputMethod.IsInputMethodEnabledProperty.OverrideMetadata(typeof(AccessibilityTextBox),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));
        }
    }
}
