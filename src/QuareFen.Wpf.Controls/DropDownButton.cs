/*
 * Declares a content control whose open state and drop-down content are dependency properties, so
 * the view can bind and style both.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuareFen.Wpf.Controls
{
    /// <summary>
    /// A button showing its Content that opens DropDownContent below itself; a click outside or
    /// setting IsOpen to false closes it.
    /// </summary>
    public class DropDownButton : ContentControl
    {
        /// <summary>
        /// Starts false and binds two-way by default, so a binding without a Mode still writes
        /// changes of IsOpen back to its source.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(DropDownButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Any object, null by default.
        /// </summary>
        public static readonly DependencyProperty DropDownContentProperty = DependencyProperty.Register(
            nameof(DropDownContent), typeof(object), typeof(DropDownButton), new PropertyMetadata(null));

        static DropDownButton()
        {
            // Without this override the control would take the ContentControl style; with it, WPF
            // looks up the style keyed by this type in the assembly's generic theme.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(typeof(DropDownButton)));
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }
    }
}
