using System.Windows;
using System.Windows.Controls;

namespace MiraLor.Input
{
    /// <summary>
    /// The focusable element that stands for the document's text: while it holds keyboard focus,
    /// the focus is in the document, and the keyboard and the input method (enabled, as on every
    /// element by default) deliver text to it.
    /// </summary>
    public class AccessibilityTextBox : Control
    {
        static AccessibilityTextBox()
        {
            FocusableProperty.OverrideMetadata(typeof(AccessibilityTextBox), new FrameworkPropertyMetadata(true));
            FocusVisualStyleProperty.OverrideMetadata(typeof(AccessibilityTextBox), new FrameworkPropertyMetadata(null));
        }
    }
}
