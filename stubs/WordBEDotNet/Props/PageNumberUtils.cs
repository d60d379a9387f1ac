// Stands in for the native document engine: the page numbers a number format can show.
namespace quarefen.wordbe
{
    public static class PageNumberUtils
    {
        public static int getMinimumPageNumberValueForStyle(NumberFormatProperty format)
        {
            switch (format)
            {
                case NumberFormatProperty.UPPERROMAN:
                case NumberFormatProperty.LOWERROMAN:
                case NumberFormatProperty.UPPERLETTER:
                case NumberFormatProperty.LOWERLETTER:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Roman numerals go to 3999, letters to 780 (zz...z thirty times), numbers further.
        /// </summary>
        public static int getMaximumPageNumberValueForStyle(NumberFormatProperty format)
        {
            switch (format)
            {
                case NumberFormatProperty.UPPERROMAN:
                case NumberFormatProperty.LOWERROMAN:
                    return 3999;
                case NumberFormatProperty.UPPERLETTER:
                case NumberFormatProperty.LOWERLETTER:
                    return 780;
                default:
                    return 2147483646;
            }
        }
    }
}
