using quarefen.wordbe;
using Xunit;

namespace WordApp.Tests
{
    public class Job18PictureTests
    {
        /// <summary>
        /// Jobs 18 and 19: the wrap chosen in the wrap menu (WordDocumentEditorCommands.SetWrapType:
        /// the selected graphic's editor's wrapTypeProperty, apply, refresh) is the wrap read back,
        /// by that editor (the format dialog's wrap choice) and by the view (IsInline): a graphic
        /// put in line with the text is dragged to another text position (UpdateInlineDrag); wrapped
        /// square, it leaves the text and no longer moves with such a drag.
        /// </summary>
        [Fact]
        public void WrapAppliedIsTheWrapRead()
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            WBEPagesPresentation presentation = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96);
            EditorView editor = presentation.getEditorView();
            editor.insertString((String)"first second", 0);
            editor.insertShape(ShapeType.Rect, HitGraphicArea.MAIN_TEXT_AREA, WordprocesingMLWrapTypes.INFRONTOF_BELOW_TEXT, Positions.Absolute);
            GraphicPropertiesEditor active = editor.createGraphicPropertiesEditor(16383, false);
            Assert.True(active.wrapTypeProperty.value().equals(GraphicPropertiesEditor.WrapTypeOnTop));

            foreach (GraphicWrapType wrap in new[] { GraphicPropertiesEditor.WrapTypeInlineWithText, GraphicPropertiesEditor.WrapTypeSquare })
            {
                active.wrapTypeProperty.setValue(wrap);
                editor.applyGraphicProperties(active);
                editor.refreshGraphicPropertiesEditor(active, 16383);

                bool inline = wrap.equals(GraphicPropertiesEditor.WrapTypeInlineWithText);
                Assert.True(active.wrapTypeProperty.value().equals(wrap));
                Assert.Equal(inline, editor.isSelectedGraphicInline());
                presentation.changeSelectedInlineGraphicTextPositionOnly(inline ? 2 : 5, false);
                Assert.Equal(2, editor.getSelectedGraphicTextPosition());
            }
        }
    }
}
