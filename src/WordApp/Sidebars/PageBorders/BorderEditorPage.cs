/*
 * Exposes a page-border editor through the shared border-editing interface: the four border
 * properties read straight through to the wrapped editor's fields, so PageBorderEditor must be set
 * before any of them is read.
 */
using quarefen.wordbe;

namespace WordApp.Sidebars.PageBorders
{
    public class BorderEditorPage : IBorderEditor
    {
        public PageBorderEditor PageBorderEditor { get; set; }

        public BorderOptionalProperty LeftBorderProp => PageBorderEditor.leftBorder;

        public BorderOptionalProperty RightBorderProp => PageBorderEditor.rightBorder;

        public BorderOptionalProperty TopBorderProp => PageBorderEditor.topBorder;

        public BorderOptionalProperty BottomBorderProp => PageBorderEditor.bottomBorder;

        public void Apply(EditorView editorView, ApplyRange applyRange)
        {
            // The range is forwarded to the view, and a null view makes this a no-op.
            editorView?.applyPageBorders(PageBorderEditor, applyRange);
        }

        public void ResetAndRefresh(EditorView editorView)
        {
            editorView?.refreshPageBorderEditor(PageBorderEditor);
        }
    }
}
