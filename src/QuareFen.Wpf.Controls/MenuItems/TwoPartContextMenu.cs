using System.Windows;
using System.Windows.Controls;

namespace QuareFen.Wpf.Controls.MenuItems
{
    /// <summary>
    /// A context menu in two parts: a tool bar (AdditionalPart, swapped for the selection: text,
    /// table, shape ...) above the common menu items.
    /// </summary>
    public class TwoPartContextMenu : ContextMenu
    {
        public static readonly DependencyProperty AdditionalPartProperty = DependencyProperty.Register(
            nameof(AdditionalPart), typeof(FrameworkElement), typeof(TwoPartContextMenu), new PropertyMetadata(null));

        static TwoPartContextMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TwoPartContextMenu), new FrameworkPropertyMetadata(typeof(TwoPartContextMenu)));
        }

        public FrameworkElement AdditionalPart
        {
            get { return (FrameworkElement)GetValue(AdditionalPartProperty); }
            set { SetValue(AdditionalPartProperty, value); }
        }
    }
}
