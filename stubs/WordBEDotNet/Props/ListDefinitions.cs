// Stands in for the native document engine: the number formats that lists and captions offer.
using System.Linq;

namespace quarefen.wordbe
{
    public static class ListDefinitions
    {
        private static readonly NumberFormatProperty[] Formats =
        {
            NumberFormatProperty.DECIMAL, NumberFormatProperty.UPPERROMAN, NumberFormatProperty.LOWERROMAN,
            NumberFormatProperty.UPPERLETTER, NumberFormatProperty.LOWERLETTER, NumberFormatProperty.ORDINAL,
            NumberFormatProperty.CARDINALTEXT, NumberFormatProperty.ORDINALTEXT, NumberFormatProperty.DECIMALZERO,
        };

        /// <summary>
        /// Each format with its first three numbers: "1, 2, 3, ...", "I, II, III, ..." and so on.
        /// </summary>
        public static NumberFormatPairVector getDefaultListStyles()
        {
            NumberFormatPairVector result = new NumberFormatPairVector();
            foreach (NumberFormatProperty format in Formats)
            {
                string sample = string.Join(", ", Enumerable.Range(1, 3).Select(n => NumberFormatter.Format(n, format))) + ", ...";
                result.Add(new NumberFormatPair(format, sample));
            }
            return result;
        }
    }
}
