/*
 * Builds a scale transform for superscript or subscript text in a multi-binding. It also moves the
 * bound TextBlock's RenderTransformOrigin so the shrunk text stays on the top edge for superscript
 * or the bottom edge for subscript. Scale factors are read only for those two cases; plain text
 * gets an identity scale. ConvertBack returns null, so conversion is one-way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;

using QuareFen.Wpf;

namespace WordApp
{
    public class BoolToRenderTransformConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Five values are required in this fixed order; a null array returns null, but a
            // shorter array throws.
            if (value.Count() < 5)
            {
                throw new ArgumentException("Expected parameter types: TextBlock textBlock, bool super, bool subscript, double scaleX, double scaleY; Return result: TransformGroup");
            }

            TextBlock textBlock = null;
            if (value[0] != null)
            {
                textBlock = value[0] as TextBlock;
            }

            bool super = false, subscript = false;
            ConvertUtils.ValueOf<bool>(value[1], ref super);
            ConvertUtils.ValueOf<bool>(value[2], ref subscript);

            if (textBlock != null)
            {
                // The origin is written straight onto the TextBlock: (0.5, 0) pins a scaled
                // superscript to its top, (0.5, 1) pins a subscript to its bottom, and superscript
                // wins when both flags are set.
                if (super)
                {
                    //super
                    textBlock.RenderTransformOrigin = new Point(0.5, 0.0);
                }
                else if (subscript)
                {
                    //subscript
                    textBlock.RenderTransformOrigin = new Point(0.5, 1.0);
                }
                else
                {
                    textBlock.RenderTransformOrigin = new Point(1.0, 1.0);
                }
            }

            double scaleX = 1.0;
            double scaleY = 1.0;
            // Example: super true with scales 0.6 and 0.6 gives ScaleTransform(0.6, 0.6) about the
            // top-center origin. With both flags false the 1.0 defaults stay, even when scales are
            // bound.
            if (super || subscript)
            {
                ConvertUtils.ValueOf<double>(value[3], ref scaleX);
                ConvertUtils.ValueOf<double>(value[4], ref scaleY);
            }

            var transform = new ScaleTransform(scaleX, scaleY);

            var tform = new TransformGroup
                {
                    Children =
                        {
                            transform
                        }
                };

            return tform;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
