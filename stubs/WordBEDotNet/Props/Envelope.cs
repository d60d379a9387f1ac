// Stands in for the native document engine: an envelope size of the envelopes dialog.
namespace quarefen.wordbe
{
    public class Envelope
    {
        internal Envelope(string name, int widthTwips, int heightTwips)
        {
            Name = name;
            WidthTwips = widthTwips;
            HeightTwips = heightTwips;
        }

        internal string Name { get; }

        internal int WidthTwips { get; }

        internal int HeightTwips { get; }

        /// <summary>
        /// The envelope's width in twips.
        /// </summary>
        public int getWidth()
        {
            return WidthTwips;
        }

        public int getHeight()
        {
            return HeightTwips;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
