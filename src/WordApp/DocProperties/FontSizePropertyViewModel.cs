using System;
using quarefen.wordbe;
using QuareFen.Wpf;

namespace WordApp.DocProperties
{
    /// <summary>
    /// The font size of the selected text, in points. A size typed or picked is rounded to the
    /// nearest half point, as documents store it; a size outside 1 to 1638 points, or one that
    /// does not read as a number, is refused and the shown size is put back.
    /// </summary>
    public class FontSizePropertyViewModel : FloatPropertyViewModel
    {
        public const float MinFontSize = 1f;
        public const float MaxFontSize = 1638f;

        public FontSizePropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate, SetFloatValueDelegate t,
            FloatOptionalProperty valueGetter, Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, t, valueGetter, canSetValue)
        {
        }

        public override void Execute(object parameter)
        {
            if (parameter != null)
            {
                float size;
                if (!ConvertUtils.ValueOf(parameter, out size) || float.IsNaN(size) || size < MinFontSize || size > MaxFontSize)
                {
                    Update();
                    return;
                }
                parameter = (float)(Math.Round(size * 2, MidpointRounding.AwayFromZero) / 2);
            }
            base.Execute(parameter);
        }
    }
}
