// Stands in for the native document engine: the editor of a list (numbering) definition.
using System;
using System.Collections.Generic;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A working copy of a list definition: the level editors change it, and inserting it
    /// (EditorView.insertList) or adding it to the list library takes what they set.
    /// </summary>
    public class NumberDefinitionEditor : IDisposable
    {
        private readonly Dictionary<int, NumberLevelDefinitionEditor> _levels = new Dictionary<int, NumberLevelDefinitionEditor>();

        internal NumberDefinitionEditor(NumberDefinitionRecord record)
        {
            Record = record.Clone();
        }

        /// <summary>
        /// The number sequences of the number format dialog.
        /// </summary>
        public enum NumberSequenceStyles
        {
            Arabic,
            RomanUpper,
            RomanLower,
            Ordinal,
            DigitInCircle,
            DigitInParenthesis,
            DigitInFullStop,
            TableDecimal,
            TableDecimalLeadingZero,
            TABLE1,
            TABLE2,
            TABLE3,
            TABLE4,
            TABLE5,
        }

        internal NumberDefinitionRecord Record { get; private set; }

        public NumberLevelDefinitionEditor getEditorForLevel(int level)
        {
            level = Math.Max(0, Math.Min(level, NumberDefinitionRecord.LevelCount - 1));
            NumberLevelDefinitionEditor editor;
            if (!_levels.TryGetValue(level, out editor))
            {
                editor = new NumberLevelDefinitionEditor(this, level);
                _levels[level] = editor;
            }
            return editor;
        }

        /// <summary>
        /// The definition with every change of its level editors.
        /// </summary>
        internal NumberDefinitionRecord Commit()
        {
            foreach (NumberLevelDefinitionEditor level in _levels.Values)
            {
                level.Commit();
            }
            return Record.Clone();
        }

        public void Dispose()
        {
        }
    }
}
