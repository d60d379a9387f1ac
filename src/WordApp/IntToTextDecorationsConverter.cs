/*
 * Builds a TextDecorationCollection from up to four bound values: an underline level, single and
 * double strikethrough flags, and an underline color. Each value missing from the array keeps its
 * default. Any positive underline level produces the same single colored underline, and a single
 * strikethrough takes precedence over a double one. ConvertBack returns null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

using QuareFen.Wpf;

namespace WordApp
{
    public class IntToTextDecorationsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int underline = 0;
            bool strikeThrough = false;
            bool doubleStrikeThrough = false;
            Color underlineColor = Colors.Black;

            if (values.Count() > 0)
            {
                ConvertUtils.ValueOf<int>(values[0], ref underline);
            }

            if (values.Count() > 1)
            {
                ConvertUtils.ValueOf<bool>(values[1], ref strikeThrough);
            }

            if (values.Count() > 2)
            {
                ConvertUtils.ValueOf<bool>(values[2], ref doubleStrikeThrough);
            }

            if (values.Count() > 3)
            {
                ConvertUtils.ValueOf<Color>(values[3], ref underlineColor);
            }

            TextDecorationCollection textDecorations = new TextDecorationCollection();

            if (underline > 0)
            {
                TextDecoration underlineDecoration = new TextDecoration();
                // The 1.5 thickness is in FontRecommended units, so it is relative to the font
                // instead of a fixed width.
                underlineDecoration.Pen = new System.Windows.Media.Pen() { Brush = new SolidColorBrush(underlineColor), Thickness = 1.5 };
                underlineDecoration.PenThicknessUnit = TextDecorationUnit.FontRecommended;
                textDecorations.Add(underlineDecoration);
            }

            // The two strike options are exclusive: true, true yields only the built-in single
            // strikethrough.
            if (strikeThrough)
            {
                textDecorations.Add(TextDecorations.Strikethrough);
            }
            else if (doubleStrikeThrough)
            {
                // Two decorations at the strikethrough location, offset by -0.4 and +0.4
                // font-relative units, draw lines on either side of the usual strike position;
                // neither sets a Pen.
                TextDecoration firstStrikeThrough = new TextDecoration();
                firstStrikeThrough.Location = TextDecorationLocation.Strikethrough;
                firstStrikeThrough.PenOffsetUnit = TextDecorationUnit.FontRecommended;
                firstStrikeThrough.PenOffset = -0.4;
                textDecorations.Add(firstStrikeThrough);
                TextDecoration secondStrikeThrough = new TextDecoration();
                secondStrikeThrough.Location = TextDecorationLocation.Strikethrough;
                secondStrikeThrough.PenOffsetUnit = TextDecorationUnit.FontRecommended;
                secondStrikeThrough.PenOffset = 0.4;
                textDecorations.Add(secondStrikeThrough);
            }

            return textDecorations;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
