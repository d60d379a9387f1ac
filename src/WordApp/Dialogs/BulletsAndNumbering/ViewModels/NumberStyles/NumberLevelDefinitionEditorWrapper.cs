using quarefen.wordbe;

namespace WordApp.Dialogs.BulletsAndNumbering.ViewModels.NumberStyles
{
    /// <summary>
    /// One level of a list definition as the number styles see it: they compare themselves with
    /// the level and apply themselves to it through its editor.
    /// </summary>
    public class NumberLevelDefinitionEditorWrapper
    {
        public NumberLevelDefinitionEditorWrapper(NumberLevelDefinitionEditor levelEditor)
        {
            LevelEditor = levelEditor;
        }

        public NumberLevelDefinitionEditor LevelEditor { get; }
    }
}
