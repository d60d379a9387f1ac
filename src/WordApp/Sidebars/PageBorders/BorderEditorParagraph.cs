/*
 * Exposes a paragraph-properties editor through the same border-editing interface, so one border
 * UI can edit paragraph borders; the four border properties read the wrapped editor's fields,
 * which must be set first.
 */
using quarefen.wordbe;

namespace WordApp.Sidebars.PageBorders
{
    public class BorderEditorParagraph : IBorderEditor
    {
        public ParagraphPropertiesEditor ParagraphPropertiesEditor { get; set; }

        public BorderOptionalProperty LeftBorderProp => ParagraphPropertiesEditor.leftBorder;

        public BorderOptionalProperty RightBorderProp => ParagraphPropertiesEditor.rightBorder;

        public BorderOptionalProperty TopBorderProp => ParagraphPropertiesEditor.topBorder;

        public BorderOptionalProperty BottomBorderProp => ParagraphPropertiesEditor.bottomBorder;

        public void Apply(EditorView editorView, ApplyRange applyRange)
        {
            // The apply range is ignored here, since only the paragraph editor reaches the view; a
            // null view does nothing.
            editorView?.applyParagraphProperties(ParagraphPropertiesEditor);
        }
        public void ResetAndRefresh(EditorView editorView)
        {
            editorView?.refreshParagraphPropertiesEditor(ParagraphPropertiesEditor);
        }
    }
}
