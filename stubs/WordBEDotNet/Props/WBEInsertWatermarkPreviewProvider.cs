// Stands in for the native document engine: the watermark gallery's definitions and previews (blank bitmaps of the page's shape).
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    public class WBEInsertWatermarkPreviewProvider
    {
        /// <summary>
        /// A page preview is as high as a letter page is for its width.
        /// </summary>
        private const double PageRatio = 11.0 / 8.5;

        private readonly int _width;
        private readonly int _height;

        /// <param name="width">The preview's width in pixels.</param>
        /// <param name="height">The preview's height in pixels; 0 for the height of a page of that width.</param>
        internal WBEInsertWatermarkPreviewProvider(double width, double height)
        {
            _width = (int)System.Math.Max(1, width);
            _height = (int)System.Math.Max(1, height > 0 ? height : width * PageRatio);
        }

        public int getWidth()
        {
            return _width;
        }

        public int getHeight()
        {
            return _height;
        }

        public BitmapSource getPreview(WatermarkData watermark)
        {
            return BlankBitmap.CreatePixels(_width, _height);
        }

        public static WatermarkDataVector getPredefinedConfidentialWatermarkData()
        {
            return Pair("CONFIDENTIAL", WatermarkDataItemsEnum.CONFIDENTIAL, WatermarkDataItemsEnum.CONFIDENTIAL_ROTATED,
                "DO NOT COPY", WatermarkDataItemsEnum.DO_NOT_COPY, WatermarkDataItemsEnum.DO_NOT_COPY_ROTATED);
        }

        public static WatermarkDataVector getPredefinedDisclaimersWatermarkData()
        {
            return Pair("DRAFT", WatermarkDataItemsEnum.DRAFT, WatermarkDataItemsEnum.DRAFT_ROTATED,
                "SAMPLE", WatermarkDataItemsEnum.SAMPLE, WatermarkDataItemsEnum.SAMPLE_ROTATED);
        }

        public static WatermarkDataVector getPredefinedUrgentWatermarkData()
        {
            return Pair("ASAP", WatermarkDataItemsEnum.ASAP, WatermarkDataItemsEnum.ASAP_ROTATED,
                "URGENT", WatermarkDataItemsEnum.URGENT, WatermarkDataItemsEnum.URGENT_ROTATED);
        }

        /// <summary>
        /// Two watermarks, each diagonal (315 degrees) and straight.
        /// </summary>
        private static WatermarkDataVector Pair(string first, WatermarkDataItemsEnum firstId, WatermarkDataItemsEnum firstRotatedId,
            string second, WatermarkDataItemsEnum secondId, WatermarkDataItemsEnum secondRotatedId)
        {
            return new WatermarkDataVector
            {
                new WatermarkData(firstRotatedId, first, 315, 0.8f, 0.2f),
                new WatermarkData(firstId, first, 0, 0.8f, 0.2f),
                new WatermarkData(secondRotatedId, second, 315, 0.8f, 0.2f),
                new WatermarkData(secondId, second, 0, 0.8f, 0.2f),
            };
        }
    }
}
