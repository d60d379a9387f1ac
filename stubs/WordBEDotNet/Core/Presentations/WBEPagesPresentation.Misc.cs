// Stands in for the native document engine: shape order, watermark, page numbers, captions and drawings of the page view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class WBEPagesPresentation
    {
        // Shape order: a graphic's "zOrder" (higher is in front).

        private GraphicRecord SelectedGraphic => Editor.SelectedGraphics.FirstOrDefault();

        private List<GraphicRecord> PageGraphics(GraphicRecord graphic)
        {
            return Document.Graphics.Where(g => g.PageIndex == graphic.PageIndex).OrderBy(g => g.Props.Get("zOrder", 0)).ThenBy(g => g.Id).ToList();
        }

        public bool canMoveSelectedGraphicForward()
        {
            GraphicRecord graphic = SelectedGraphic;
            return graphic != null && PageGraphics(graphic).Last() != graphic;
        }

        public bool canMoveSelectedGraphicBackward()
        {
            GraphicRecord graphic = SelectedGraphic;
            return graphic != null && PageGraphics(graphic).First() != graphic;
        }

        /// <summary>
        /// Moves the selected graphic in the order of its page's graphics (by a step, or to an
        /// end), renumbering them; one undo step.
        /// </summary>
        private void Reorder(int step, string name)
        {
            GraphicRecord graphic = SelectedGraphic;
            if (graphic == null)
            {
                return;
            }
            Editor.Change(name, () =>
            {
                List<GraphicRecord> order = PageGraphics(graphic);
                int index = order.IndexOf(graphic);
                int target = Math.Max(0, Math.Min(order.Count - 1, step == int.MaxValue ? order.Count - 1 : step == int.MinValue ? 0 : index + step));
                order.RemoveAt(index);
                order.Insert(target, graphic);
                for (int i = 0; i < order.Count; i++)
                {
                    order[i].Props.Set("zOrder", i);
                }
            });
        }

        public void bringShapeForward()
        {
            Reorder(1, "BringForward");
        }

        public void bringShapeToFront()
        {
            Reorder(int.MaxValue, "BringToFront");
        }

        public void sendShapeBackward()
        {
            Reorder(-1, "SendBackward");
        }

        public void sendShapeToBack()
        {
            Reorder(int.MinValue, "SendToBack");
        }

        /// <summary>
        /// Inserts a preset shape drawn on a page (a rectangle in pixels of the page), flipped as
        /// it was drawn.
        /// </summary>
        public void insertShape(ShapeType shapeType, int pageIndex, HitGraphicArea area, Rect rectInPixels, bool flipX, bool flipY)
        {
            float scale = Math.Max(Scale, 0.0001f);
            TwipsRect bounds = new TwipsRect((int)(rectInPixels.X / scale), (int)(rectInPixels.Y / scale), (int)Math.Max(1, rectInPixels.Width / scale), (int)Math.Max(1, rectInPixels.Height / scale));
            Editor.goTo(getPageTextOffset(pageIndex), getPageTextOffset(pageIndex));
            Editor.insertShape(shapeType, area, WordprocesingMLWrapTypes.INFRONTOF_BELOW_TEXT, Positions.Absolute, bounds);
            GraphicRecord graphic = SelectedGraphic;
            if (graphic != null && (flipX || flipY))
            {
                graphic.PageIndex = pageIndex;
                graphic.Props.Set("flipXProperty", flipX);
                graphic.Props.Set("flipYProperty", flipY);
            }
        }

        /// <summary>
        /// Inserts a free-hand drawing on a page: its strokes (pixels of the page) in the box of
        /// the drawing, drawn in the theme's text colour.
        /// </summary>
        public void insertFreeDrawingWithThemeColor(int pageIndex, Rect rectInPixels, HitGraphicArea area, WBEDoublePointList strokes, int strokeWidthTwips, bool useThemeColor)
        {
            if (strokes == null || strokes.Count == 0)
            {
                return;
            }
            float scale = Math.Max(Scale, 0.0001f);
            List<List<Point>> points = strokes.Select(stroke => stroke.Select(p => new Point((p.x() - rectInPixels.X) / scale, (p.y() - rectInPixels.Y) / scale)).ToList()).ToList();
            TwipsRect bounds = new TwipsRect((int)(rectInPixels.X / scale), (int)(rectInPixels.Y / scale), (int)Math.Max(1, rectInPixels.Width / scale), (int)Math.Max(1, rectInPixels.Height / scale));
            Editor.goTo(getPageTextOffset(pageIndex), getPageTextOffset(pageIndex));
            Editor.insertShape(ShapeType.FreehandDraw, area, WordprocesingMLWrapTypes.INFRONTOF_BELOW_TEXT, Positions.Absolute, bounds);
            Owner.RecordRepeat(null);
            GraphicRecord graphic = SelectedGraphic;
            if (graphic != null)
            {
                graphic.PageIndex = pageIndex;
                graphic.Props.Set("strokes", points);
                graphic.Props.Set("lineWidthPointsProperty", strokeWidthTwips / 20f);
                graphic.Props.Set("hasFill", false);
                if (useThemeColor)
                {
                    graphic.Props.Set("lineColorProperty", new EditColor("tx1", EditColor.NOT_SET_TINT_SHADE, EditColor.NOT_SET_TINT_SHADE));
                }
            }
        }

        // Watermark: a document property, exported in the middle of every page (the tiles do not draw it).

        public WBEInsertWatermarkPreviewProvider getInsertWatermarkPreviewProvider(double width, double height, int textColor, int backgroundColor)
        {
            return new WBEInsertWatermarkPreviewProvider(width, height);
        }

        public bool hasWatermark()
        {
            return Document.Props.Get<WatermarkData>("watermark") != null;
        }

        public void insertWatermark(WatermarkData watermark)
        {
            if (watermark != null)
            {
                Editor.Change("Watermark", () => Document.Props.Set("watermark", watermark));
            }
        }

        public void removeWatermark()
        {
            if (hasWatermark())
            {
                Editor.Change("Watermark", () => Document.Props.Set("watermark", null));
            }
        }

        // Page numbers: a page number mark (U+E003) in a header or footer shows each page's
        // number; the section keeps where its numbering starts and its format.

        public NumberFormatProperty getPageNumberStyle(int textOffset)
        {
            return (NumberFormatProperty)Document.SectionOf(Story.Clamp(textOffset)).Props.Get("pageNumberFormat", (int)NumberFormatProperty.DECIMAL);
        }

        /// <summary>
        /// The paper tray of a page: the section's first-page tray on its first page, its other
        /// tray after.
        /// </summary>
        public int getPaperSourceForPage(int page)
        {
            int section = SectionOfPage(page);
            Section record = Document.Sections[section];
            bool first = FirstPageOfSection(section) == page;
            return Convert.ToInt32(record.Props.Get<object>(first ? "firstPagePaperSource" : "otherPagesPaperSource", 0));
        }

        /// <summary>
        /// Puts a page number in the header (or footer) of the cursor's section, of the cursor's
        /// page's type, aligned as asked.
        /// </summary>
        public void insertPageNumber(int startingPageNumber, NumberFormatProperty numberFormat, bool continueFromPrevious, AlignmentProperty alignment, bool inHeader)
        {
            Editor.Change("PageNumber", () =>
            {
                Section section = Document.SectionOf(Editor.Active);
                HeaderFooterType kind = HeaderFooterTypeOfPage(Document.PageOf(Editor.Active));
                Story[] stories = Document.HeaderFooterStories(Document.Sections.IndexOf(section), inHeader, kind);
                int type = (int)kind;
                Story story = stories[type] ?? (stories[type] = new Story());
                int at = story.Length - 1;
                if (story.Paragraphs[story.Paragraphs.Count - 1].Length > 0)
                {
                    at = Document.InsertText(story, at, Story.ParagraphMark.ToString());
                }
                Document.InsertText(story, at, EditorView.PageNumberChar.ToString());
                story.Paragraphs[story.Paragraphs.Count - 1].Props.Set("alignment", (int)alignment);
                SetNumbering(section, startingPageNumber, numberFormat, continueFromPrevious);
            });
        }

        internal static void SetNumbering(Section section, int start, NumberFormatProperty format, bool continueFromPrevious)
        {
            section.Props.Set("pageNumberFormat", (int)format);
            section.Props.Set("startPageNumber", continueFromPrevious ? null : (object)start);
        }

        /// <summary>
        /// Inserts a caption above or below the paragraph at the cursor and shows it.
        /// </summary>
        public void insertCaption(CaptionEditor captionEditor, IDocumentViewManager viewManager)
        {
            if (captionEditor == null)
            {
                return;
            }
            captionEditor.Insert();
            viewManager?.startEditOfMainText(new TDTextRange(Editor.Active, Editor.Active));
        }
    }
}
