// Stands in for the native document engine: the shapes sheet of a presentation (selecting, moving, hit-testing shapes).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using quarefen.MeasureTypes;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The shapes of a presentation as the shape editor works on them: which is selected,
    /// whether it is hidden while it changes, where a move ends. A ShapesSheetEditor built over
    /// its native handle works on the same selection.
    /// </summary>
    public partial class WordShapesEditor : EngineObject
    {
        /// <summary>The shape editor's units: points, 72 a inch (the program's UIToModel takes 75 of them for 100 WPF units).</summary>
        internal const float UnitsPerInch = 72f;

        private readonly WBEDocPresentation _presentation;
        private Pixels _moveX;
        private Pixels _moveY;

        internal WordShapesEditor(WBEDocPresentation presentation)
        {
            _presentation = presentation;
        }

        internal EditorView Editor => _presentation.Editor;

        internal List<GraphicRecord> SelectedGraphics => Editor.SelectedGraphics;

        /// <summary>
        /// The editor's native handle (what a ShapesSheetEditor is built over).
        /// </summary>
        public static new HandleRef getCPtr(WordShapesEditor obj)
        {
            return EngineObject.getCPtr(obj);
        }

        /// <summary>
        /// Selects the graphic with a shape id (on a page).
        /// </summary>
        public void selectGraphicForShapeIdAndPageIdx(ShapeIdType shapeId, uint pageIndex)
        {
            GraphicRecord graphic = _presentation.Document.Graphics.FirstOrDefault(g => (uint)g.Id == shapeId?.getValue());
            if (graphic == null)
            {
                return;
            }
            SelectedGraphics.Clear();
            SelectedGraphics.Add(graphic);
            Editor.Select(graphic.Start, graphic.Start);
            _presentation.OnSelectionChanged();
        }

        /// <summary>
        /// Whether the shape's rotation handle is offered while its text is edited.
        /// </summary>
        public void setShouldForbidShapeRotationOnTextEdit(bool forbid)
        {
        }

        /// <summary>
        /// Whether the page hides the selected shape while the editor draws it changing.
        /// </summary>
        public void hideGraphicWhenChanging(bool hide)
        {
            _presentation.Redraw();
        }

        public void forceUpdateSelectedShape()
        {
            _presentation.Redraw();
            _presentation.OnSelectionChanged();
        }

        /// <summary>
        /// Where (pixels) the pointer was when a move of the selected shape ended.
        /// </summary>
        public void setGrMoveCursorInPage(Pixels x, Pixels y)
        {
            _moveX = x;
            _moveY = y;
        }

        /// <summary>
        /// The area of a page under a point (the editor's units from the page's corner): the
        /// header above the top margin, the footer below the bottom margin, else the text.
        /// </summary>
        public HitGraphicArea getHitArea(float x, float y, int pageIndex)
        {
            float margin = Layout.Margin / 1440f * UnitsPerInch;
            float height = _presentation.PageHeightTw / 1440f * UnitsPerInch;
            if (y < margin)
            {
                return HitGraphicArea.HEADER_AREA;
            }
            if (y > height - margin)
            {
                return HitGraphicArea.FOOTER_AREA;
            }
            return HitGraphicArea.MAIN_TEXT_AREA;
        }
    }
}
