using System.Collections.Generic;
using QuareFen.Wpf.Controls;

namespace MiraLor.Controls
{
    /// <summary>
    /// The colours a colour picker offers for a document: the theme colours in slot order.
    /// </summary>
    public class ThemeColorsViewModel : ViewModelBase
    {
        public ThemeColorsViewModel(IEnumerable<ColorItem> themeColors)
        {
            ThemeColors = new List<ColorItem>(themeColors ?? new ColorItem[0]);
        }

        public IReadOnlyList<ColorItem> ThemeColors { get; }
    }
}
