// Stands in for the native document engine: the shared pointer to a graphic editor.
namespace quarefen.wordbe
{
    /// <summary>
    /// Holds a graphic editor the way GraphicAutoEditProperties shares one: every property call
    /// goes to the editor inside.
    /// </summary>
    internal sealed class NativeGraphicAutoEdit
    {
        public readonly NativeGraphicEditor Editor;

        public NativeGraphicAutoEdit(NativeGraphicEditor editor)
        {
            Editor = editor;
        }
    }
}
