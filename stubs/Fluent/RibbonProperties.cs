// Replaces Fluent.RibbonProperties of the Fluent.Ribbon library, which no package registry here
// serves.
using System.Windows;
using System.Windows.Media;

namespace Fluent
{
    /// <summary>
    /// The properties the ribbon controls share (each control adds itself as an owner): the
    /// header text, the small and large icon and the size.
    /// </summary>
    public static class RibbonProperties
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.RegisterAttached(
            "Header", typeof(object), typeof(RibbonProperties), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IconProperty = DependencyProperty.RegisterAttached(
            "Icon", typeof(ImageSource), typeof(RibbonProperties), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty LargeIconProperty = DependencyProperty.RegisterAttached(
            "LargeIcon", typeof(ImageSource), typeof(RibbonProperties), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty SizeProperty = DependencyProperty.RegisterAttached(
            "Size", typeof(RibbonControlSize), typeof(RibbonProperties),
            new FrameworkPropertyMetadata(RibbonControlSize.Middle, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static RibbonControlSize GetSize(DependencyObject element)
        {
            return (RibbonControlSize)element.GetValue(SizeProperty);
        }

        public static void SetSize(DependencyObject element, RibbonControlSize value)
        {
            element.SetValue(SizeProperty, value);
        }
    }
}
