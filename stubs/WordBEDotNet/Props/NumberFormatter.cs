// Stands in for the native document engine: writes list and caption numbers in their number formats.
using System.Linq;
using System.Text;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    internal static class NumberFormatter
    {
        private static readonly string[] Cardinals = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten" };
        private static readonly string[] Ordinals = { "Zeroth", "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh", "Eighth", "Ninth", "Tenth" };

        /// <summary>
        /// A number in a format; formats without a writer of their own give decimal digits.
        /// </summary>
        public static string Format(int number, NumberFormatProperty format)
        {
            switch (format)
            {
                case NumberFormatProperty.UPPERROMAN:
                    return Roman(number);
                case NumberFormatProperty.LOWERROMAN:
                    return Roman(number).ToLowerInvariant();
                case NumberFormatProperty.UPPERLETTER:
                    return Letters(number);
                case NumberFormatProperty.LOWERLETTER:
                    return Letters(number).ToLowerInvariant();
                case NumberFormatProperty.ORDINAL:
                    return number + Suffix(number);
                case NumberFormatProperty.CARDINALTEXT:
                    return number >= 0 && number < Cardinals.Length ? Cardinals[number] : number.ToString();
                case NumberFormatProperty.ORDINALTEXT:
                    return number >= 0 && number < Ordinals.Length ? Ordinals[number] : number + Suffix(number);
                case NumberFormatProperty.DECIMALZERO:
                    return number.ToString("00");
                case NumberFormatProperty.NONE:
                case NumberFormatProperty.BULLET:
                    return string.Empty;
                default:
                    return number.ToString();
            }
        }

        /// <summary>
        /// The text of a list item: the level text with each "%n" replaced by the number of level
        /// n-1 (each level at its start value plus <paramref name="advance"/> for the last one).
        /// </summary>
        public static string LevelText(NumberDefinitionRecord record, int level, int advance = 0)
        {
            PropertyStore store = record.Levels[level];
            string text = store.Get("levelText", string.Empty);
            if ((NumberFormatProperty)store.Get("numberFormat", 0) == NumberFormatProperty.BULLET)
            {
                return text;
            }
            StringBuilder result = new StringBuilder(text);
            for (int i = NumberDefinitionRecord.LevelCount - 1; i >= 0; i--)
            {
                PropertyStore levelStore = record.Levels[i];
                int value = levelStore.Get("start", 1) + (i == level ? advance : 0);
                result.Replace("%" + (i + 1), Format(value, (NumberFormatProperty)levelStore.Get("numberFormat", 0)));
            }
            return result.ToString();
        }

        private static string Roman(int number)
        {
            if (number <= 0 || number >= 4000)
            {
                return number.ToString();
            }
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                while (number >= values[i])
                {
                    result.Append(numerals[i]);
                    number -= values[i];
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// A, B ... Z, AA, BB ... as lists write them.
        /// </summary>
        private static string Letters(int number)
        {
            if (number <= 0)
            {
                return number.ToString();
            }
            char letter = (char)('A' + (number - 1) % 26);
            return new string(letter, (number - 1) / 26 + 1);
        }

        private static string Suffix(int number)
        {
            int lastTwo = number % 100;
            if (lastTwo >= 11 && lastTwo <= 13)
            {
                return "th";
            }
            switch (number % 10)
            {
                case 1:
                    return "st";
                case 2:
                    return "nd";
                case 3:
                    return "rd";
                default:
                    return "th";
            }
        }
    }
}
