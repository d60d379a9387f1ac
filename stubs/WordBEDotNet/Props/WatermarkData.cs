// Stands in for the native document engine: one watermark of the insert watermark gallery.
namespace quarefen.wordbe
{
    public class WatermarkData
    {
        /// <param name="rotation">The text's angle in degrees; 0 for horizontal, 315 for diagonal.</param>
        /// <param name="pageWidthScale">The width of the watermark as a part of the page width.</param>
        /// <param name="pageHeightScale">The height of the watermark as a part of the page height.</param>
        public WatermarkData(WatermarkDataItemsEnum id, string text, int rotation, float pageWidthScale, float pageHeightScale)
        {
            _id = id;
            _text = text;
            _rotation = rotation;
            _pageWidthScale = pageWidthScale;
            _pageHeightScale = pageHeightScale;
        }

        public WatermarkDataItemsEnum _id { get; set; }

        public string _text { get; set; }

        public int _rotation { get; set; }

        public float _pageWidthScale { get; set; }

        public float _pageHeightScale { get; set; }
    }
}
