using System.Collections.Generic;
using System.Windows.Media;

namespace MiraLor
{
    /// <summary>
    /// A named set of theme colours, one for each theme colour slot in slot order (dark 1, light 1,
    /// dark 2, light 2, the six accents, hyperlink, followed hyperlink), as the themes sidebar offers
    /// them; applying it sets the document's theme colours.
    /// </summary>
    public class ColorSetBase
    {
        public ColorSetBase(string themeSetName, IEnumerable<Color> colors)
        {
            ThemeSetName = themeSetName;
            Colors = new List<Color>(colors);
        }

        public string ThemeSetName { get; }

        public IReadOnlyList<Color> Colors { get; }
    }
}
