using System.Windows;
using System.Windows.Controls;

namespace QuareFen.Wpf.Controls.MenuItems
{
    /// <summary>
    /// A separator line that can stand among menu items where the code expects MenuItems; it can
    /// be neither focused nor clicked.
    /// </summary>
    public class SeparatorMenuItem : MenuItem
    {
        static SeparatorMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SeparatorMenuItem), new FrameworkPropertyMetadata(typeof(SeparatorMenuItem)));
            FocusableProperty.OverrideMetadata(typeof(SeparatorMenuItem), new FrameworkPropertyMetadata(false));
            IsHitTestVisibleProperty.OverrideMetadata(typeof(SeparatorMenuItem), new UIPropertyMetadata(false));
        }
    }
}
