// Stands in for the native document engine: a list (numbering) definition of a document or of the list library.
using System.Collections.Generic;
using System.Linq;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A list definition: nine levels, each with its number format (NumberFormatProperty, BULLET
    /// for a bullet), its level text ("%1." shows the level's number, a bullet its symbol), the
    /// number it starts at, its alignment, indent, symbol font or picture, and the span
    /// properties of the number.
    /// </summary>
    internal sealed class NumberDefinitionRecord
    {
        public const int LevelCount = 9;

        public int Id;
        public EditorView.NumberingType Type;
        public List<PropertyStore> Levels = new List<PropertyStore>();
        public List<PropertyStore> LevelSpans = new List<PropertyStore>();

        public NumberDefinitionRecord Clone()
        {
            NumberDefinitionRecord copy = (NumberDefinitionRecord)MemberwiseClone();
            copy.Levels = Levels.Select(l => l.Clone()).ToList();
            copy.LevelSpans = LevelSpans.Select(l => l.Clone()).ToList();
            return copy;
        }

        /// <summary>
        /// True when both define the same levels (whatever their ids).
        /// </summary>
        public bool SameLevels(NumberDefinitionRecord other)
        {
            return other != null && Type == other.Type && Enumerable.Range(0, LevelCount).All(i => Levels[i].SameAs(other.Levels[i]));
        }

        public static NumberDefinitionRecord Bullet(string symbol, string font)
        {
            NumberDefinitionRecord record = new NumberDefinitionRecord { Type = EditorView.NumberingType.Bullet };
            string[] symbols = { symbol, "o", "\u25AA" };
            for (int i = 0; i < LevelCount; i++)
            {
                record.AddLevel((int)NumberFormatProperty.BULLET, i == 0 ? symbol : symbols[i % 3], i == 0 || i % 3 == 0 ? font : i % 3 == 1 ? "Courier New" : "Wingdings");
            }
            return record;
        }

        public static NumberDefinitionRecord Numbering(NumberFormatProperty format, string suffix)
        {
            NumberDefinitionRecord record = new NumberDefinitionRecord { Type = EditorView.NumberingType.Numbering };
            NumberFormatProperty[] cycle = { format, NumberFormatProperty.LOWERLETTER, NumberFormatProperty.LOWERROMAN };
            for (int i = 0; i < LevelCount; i++)
            {
                record.AddLevel((int)(i == 0 ? format : cycle[i % 3]), "%" + (i + 1) + suffix, null);
            }
            return record;
        }

        /// <summary>
        /// A multilevel list: legal style ("1.", "1.1.", "1.1.1." ...) or outline style ("1)",
        /// "a)", "i)" ...).
        /// </summary>
        public static NumberDefinitionRecord MultiLevel(bool legal)
        {
            NumberDefinitionRecord record = new NumberDefinitionRecord { Type = EditorView.NumberingType.MultiLevel };
            NumberFormatProperty[] cycle = { NumberFormatProperty.DECIMAL, NumberFormatProperty.LOWERLETTER, NumberFormatProperty.LOWERROMAN };
            for (int i = 0; i < LevelCount; i++)
            {
                string text = legal ? string.Concat(Enumerable.Range(1, i + 1).Select(l => "%" + l + ".")) : "%" + (i + 1) + ")";
                record.AddLevel((int)(legal ? NumberFormatProperty.DECIMAL : cycle[i % 3]), text, null);
            }
            return record;
        }

        private void AddLevel(int format, string text, string font)
        {
            PropertyStore level = new PropertyStore
            {
                { "numberFormat", format },
                { "levelText", text },
                { "start", 1 },
                { "alignment", 0 },
                { "leftIndent", 720f * (Levels.Count + 1) },
                { "firstLineIndent", -360f },
            };
            level.Set("symbolFont", font);
            Levels.Add(level);
            LevelSpans.Add(new PropertyStore());
        }
    }
}
