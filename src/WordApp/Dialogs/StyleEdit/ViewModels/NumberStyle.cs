using quarefen.wordbe;
using WordApp.Dialogs.BulletsAndNumbering.ViewModels.NumberStyles;

namespace WordApp.Dialogs.StyleEdit.ViewModels
{
    /// <summary>
    /// A number format offered for the list of a style (NoStyle: no numbering). It equals a level
    /// numbered in this format, and Apply gives the format to the level set through Level.
    /// </summary>
    public abstract class NumberStyle : IStyle
    {
        protected NumberStyle(NumberFormatProperty numberFormat)
        {
            NumberFormat = numberFormat;
        }

        public NumberFormatProperty NumberFormat { get; }

        /// <summary>The level the format applies to.</summary>
        public NumberLevelDefinitionEditorWrapper Level { get; set; }

        public void Apply()
        {
            Level?.LevelEditor.numberFormat.setValue((int)NumberFormat);
        }

        public bool Equals(NumberLevelDefinitionEditorWrapper other)
        {
            IntOptionalProperty format = other?.LevelEditor.numberFormat;
            return format != null && format.hasValue() && format.value() == (int)NumberFormat;
        }
    }
}
