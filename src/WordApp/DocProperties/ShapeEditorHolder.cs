/*
 * Mutable box that lets several objects share one replaceable WordShapeEditor reference.
 */
using quarefen.wordbe;

namespace WordApp.DocProperties
{
    class ShapeEditorHolder
    {
        public WordShapeEditor ShapeEditor;
    }
}
