// Stands in for the native document engine: paragraph indents of an editor view.
using System;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// The sub-document this editor edits (null for the main text).
        /// </summary>
        internal SubDocumentInfo SubDocument;

        private const float IndentStep = 720f;

        public void increaseIndentation()
        {
            ShiftIndent(IndentStep);
        }

        public void decreaseIndentation()
        {
            ShiftIndent(-IndentStep);
        }

        private void ShiftIndent(float delta)
        {
            Change("Indent", () =>
            {
                foreach (int pi in Story.ParagraphsIn(SelectionStart, SelectionEnd))
                {
                    PropertyStore props = Story.Paragraphs[pi].Props;
                    props["leftIndent"] = Math.Max(0f, props.Get("leftIndent", 0f) + delta);
                }
            });
        }
    }
}
