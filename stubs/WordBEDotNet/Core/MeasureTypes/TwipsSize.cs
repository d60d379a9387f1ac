// Stands in for the native document engine: a size in twips.
namespace quarefen.MeasureTypes
{
    public partial class TwipsSize
    {
        public TwipsSize(Twips width, Twips height)
        {
            this.width = width;
            this.height = height;
        }

        public Twips width { get; set; }

        public Twips height { get; set; }
    }
}
