using quarefen.wordbe;
using WordApp.Dialogs.BulletsAndNumbering.ViewModels.NumberStyles;
using NumberSequenceStyles = quarefen.wordbe.NumberDefinitionEditor.NumberSequenceStyles;

namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles
{
    /// <summary>
    /// A number sequence offered for a list level in the number format dialog (1, 2, 3; I, II,
    /// III; 1st, 2nd ...). It equals a level numbered with this sequence, and Apply gives the
    /// sequence to the level set through Level.
    /// </summary>
    public abstract class NumberStyle : IStyle
    {
        protected NumberStyle(NumberSequenceStyles sequenceStyle)
        {
            SequenceStyle = sequenceStyle;
        }

        public NumberSequenceStyles SequenceStyle { get; }

        /// <summary>The level the sequence applies to.</summary>
        public NumberLevelDefinitionEditorWrapper Level { get; set; }

        public void Apply()
        {
            Level?.LevelEditor.numberSequenceStyle.setValue((int)SequenceStyle);
        }

        public bool Equals(NumberLevelDefinitionEditorWrapper other)
        {
            IntOptionalProperty style = other?.LevelEditor.numberSequenceStyle;
            return style != null && style.hasValue() && style.value() == (int)SequenceStyle;
        }
    }
}
