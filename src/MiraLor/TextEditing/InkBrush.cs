using System.Windows.Media;
using DocumentLibrary;

namespace TextEditing
{
    /// <summary>
    /// The brush ink is drawn with: its kind, colour and width (in model units).
    /// </summary>
    public class InkBrush
    {
        public InkBrush(InkBrushType type, Color color, double width)
        {
            Type = type;
            Color = color;
            Width = width;
        }

        public InkBrushType Type { get; }

        public Color Color { get; }

        public double Width { get; }
    }
}
