using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WordApp.DocProperties.CharacterStyle
{
    /// <summary>
    /// The font sizes offered for text, in points, smallest first: the steps of the font size
    /// list, and of the commands that grow and shrink the font.
    /// </summary>
    public static class FontSizesViewModel
    {
        public static IList<float> FontSizes { get; } = new ReadOnlyCollection<float>(new List<float>
        {
            8, 9, 10, 10.5f, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72
        });
    }
}
