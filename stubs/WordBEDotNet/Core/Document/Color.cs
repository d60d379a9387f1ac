// Stands in for the native document engine: a colour as the engine stores it.
namespace quarefen.wordbe
{
    /// <summary>
    /// An ARGB colour (0xAARRGGBB).
    /// </summary>
    public partial class Color
    {
        private readonly uint _argb;

        public Color(int argb)
        {
            _argb = unchecked((uint)argb);
        }

        public Color(uint argb)
        {
            _argb = argb;
        }

        public static Color White => new Color(0xFFFFFFFFu);

        public static Color Black => new Color(0xFF000000u);

        public int getAlpha()
        {
            return (int)(_argb >> 24) & 0xFF;
        }

        public int getRed()
        {
            return (int)(_argb >> 16) & 0xFF;
        }

        public int getGreen()
        {
            return (int)(_argb >> 8) & 0xFF;
        }

        public int getBlue()
        {
            return (int)_argb & 0xFF;
        }
    }
}
