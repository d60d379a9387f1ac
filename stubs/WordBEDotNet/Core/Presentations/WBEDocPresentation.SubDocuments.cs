// Stands in for the native document engine: editing the text of text boxes, headers, footers and notes.
using System;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A sub-document is edited in its own presentation (one rectangle, or the rectangles of
    /// linked text boxes); the presentation being edited stays until stopEditSubDocument.
    /// </summary>
    public partial class WBEDocPresentation
    {
        /// <summary>The inner margin of a text box's text, in twips.</summary>
        private const int ShapeTextMargin = 144;

        /// <summary>
        /// The sub-document presentation being edited from this one, or null.
        /// </summary>
        internal WBEDocPresentation ActiveSubPresentation;

        internal WBESubDocPresentation StartSubDocument(SubDocumentInfo info, Story story, WBEWebPresentationDelegate presentationDelegate)
        {
            WBEWebPresentation presentation = new WBEWebPresentation(Owner, presentationDelegate, 0, Dpi, story);
            presentation.Editor.SubDocument = new SubDocumentInfo(info);
            SubDocumentInfo owned = new SubDocumentInfo(info);
            WBEPagesPresentation pages = this as WBEPagesPresentation ?? Owner.Pages;
            presentation.Editor.StoryResolver = () => pages?.StoryOf(owned, false);
            ActiveSubPresentation = presentation;
            return new WBESubDocPresentation(presentation);
        }

        internal WBESubDocPresentation StartLinkedBoxes(SubDocumentInfo info, GraphicRecord graphic, WBEMultiRectSubDocPresentationDelegate presentationDelegate)
        {
            TextStoryOf(graphic, true);
            WBEMultiRectSubDocPresentation presentation = new WBEMultiRectSubDocPresentation(Owner, graphic, presentationDelegate, Dpi);
            presentation.Editor.SubDocument = new SubDocumentInfo(info);
            int graphicId = graphic.Id;
            presentation.Editor.StoryResolver = () => Document.Graphics.FirstOrDefault(g => g.Id == graphicId)?.TextStory;
            ActiveSubPresentation = presentation;
            return new WBESubDocPresentation(presentation);
        }

        /// <summary>
        /// The story of a graphic's text (made for a shape that can hold text, when asked).
        /// </summary>
        internal Story TextStoryOf(GraphicRecord graphic, bool create)
        {
            if (graphic == null || !CanHoldText(graphic))
            {
                return null;
            }
            if (graphic.TextStory == null && create)
            {
                graphic.TextStory = new Story();
            }
            return graphic.TextStory;
        }

        private static bool CanHoldText(GraphicRecord graphic)
        {
            return graphic.Kind == GraphicKind.TextBox || (graphic.Kind == GraphicKind.Shape && !graphic.Props.Get("isLine", false));
        }

        internal SubDocumentInfo TextBoxInfo(GraphicRecord graphic)
        {
            HitGraphicArea area = (HitGraphicArea)graphic.Props.Get("area", 0);
            DocumentEditorTextId kind = area == HitGraphicArea.HEADER_AREA ? DocumentEditorTextId.headerTextbox
                : area == HitGraphicArea.FOOTER_AREA ? DocumentEditorTextId.footerTextbox : DocumentEditorTextId.mainTextTextbox;
            return new SubDocumentInfo(kind, graphic.Id, (uint)Math.Max(0, graphic.PageIndex))
            {
                TextOffset = graphic.Start,
                LinkedTextBox = graphic.Props.Get("linkedTo", 0) != 0,
                LeftPadding = ShapeTextMargin
            };
        }

        private GraphicRecord GraphicAt(Cursor cursor)
        {
            int id = cursor?.getHitGraphicId() ?? WordBEDotNet.INVALID_OBJECT_ID;
            return Document.Graphics.FirstOrDefault(g => g.Id == id);
        }

        private GraphicRecord GraphicById(int id)
        {
            return Document.Graphics.FirstOrDefault(g => g.Id == id);
        }

        /// <summary>
        /// The text box (or shape with text) a cursor hit, as a sub-document; an invalid info
        /// when it has no text.
        /// </summary>
        public SubDocumentInfo getSubDocumentInfoForShapeAtCursor(Cursor cursor)
        {
            GraphicRecord graphic = GraphicAt(cursor);
            return graphic != null && CanHoldText(graphic) ? TextBoxInfo(graphic) : new SubDocumentInfo();
        }

        public WBESubDocPresentation startEditTextOfShapeAtCursor(Cursor cursor, WBEWebPresentationDelegate presentationDelegate)
        {
            GraphicRecord graphic = GraphicAt(cursor);
            Story story = TextStoryOf(graphic, true);
            return story == null ? null : StartSubDocument(TextBoxInfo(graphic), story, presentationDelegate);
        }

        public WBESubDocPresentation startEditTextOfShapeAtCursor(Cursor cursor, WBEMultiRectSubDocPresentationDelegate presentationDelegate)
        {
            GraphicRecord graphic = GraphicAt(cursor);
            return graphic == null || !CanHoldText(graphic) ? null : StartLinkedBoxes(TextBoxInfo(graphic), graphic, presentationDelegate);
        }

        public void stopEditSubDocument()
        {
            if (ActiveSubPresentation != null)
            {
                ActiveSubPresentation = null;
                Redraw();
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// The header or footer under a point of the viewport (pixels) of a page view; the main
        /// text (an invalid info) anywhere else.
        /// </summary>
        public SubDocumentInfo getSubDocumentInfoFromViewPoint(double x, double y)
        {
            WBEPagesPresentation pages = this as WBEPagesPresentation;
            if (pages == null)
            {
                return new SubDocumentInfo();
            }
            double yTw = (y + Viewport.Y) / Scale;
            int page = pages.getPageIdxByViewportPoint((float)x, (float)y);
            Rect pageRect = PageRectTw(page);
            Section section = Document.SectionOf(Story.ParagraphStart(PageStarts()[page]));
            double inPage = yTw - pageRect.Y;
            if (inPage < Convert.ToSingle(section.Props.Get<object>("topMargin", 1440f)))
            {
                return pages.HeaderFooterInfo(page, true);
            }
            if (inPage > pageRect.Height - Convert.ToSingle(section.Props.Get<object>("bottomMargin", 1440f)))
            {
                return pages.HeaderFooterInfo(page, false);
            }
            return new SubDocumentInfo();
        }

        /// <summary>
        /// The text of a sub-document (a note, a header ...), paragraphs as line ends.
        /// </summary>
        public string getSubDocumentPlainText(SubDocumentBaseInfo info)
        {
            Story story = (this as WBEPagesPresentation)?.StoryOf(info, false) ?? Owner.Pages?.StoryOf(info, false);
            if (story == null)
            {
                return string.Empty;
            }
            string text = story.Text;
            return text.Substring(0, Math.Max(0, text.Length - 1)).Replace(Story.ParagraphMark.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Where a sub-document's text box is in the viewport, in pixels: the text box, or the
        /// header or footer band of its page.
        /// </summary>
        public Rect getSubDocumentTextBoxInViewport(SubDocumentInfo info)
        {
            Rect tw = Rect.Empty;
            if (info != null)
            {
                int page = (int)info.getPageIndex();
                Rect pageRect = PageRectTw(Math.Max(0, Math.Min(page, PageStarts().Length - 1)));
                switch (info.getSubDocumentType())
                {
                    case DocumentEditorTextId.header:
                    case DocumentEditorTextId.footer:
                        WBEPageHeaderFooterInfo hf = (this as WBEPagesPresentation)?.getHeaderFooterInfoForPage(page);
                        if (hf != null)
                        {
                            WBERect band = info.getSubDocumentType() == DocumentEditorTextId.header ? hf.headerRect : hf.footerRect;
                            tw = new Rect(pageRect.X + Layout.Margin, pageRect.Y + band.y(), pageRect.Width - 2 * Layout.Margin, band.h());
                        }
                        break;
                    case DocumentEditorTextId.footnote:
                    case DocumentEditorTextId.endnote:
                        tw = new Rect(pageRect.X + Layout.Margin, pageRect.Bottom - Layout.Margin - 2 * Layout.LineHeight, pageRect.Width - 2 * Layout.Margin, 2 * Layout.LineHeight);
                        break;
                    default:
                        GraphicRecord graphic = GraphicById(info.getSubDocumentIndex());
                        if (graphic != null)
                        {
                            Rect graphicPage = PageRectTw(graphic.PageIndex);
                            tw = new Rect(graphicPage.X + graphic.X + ShapeTextMargin, graphicPage.Y + graphic.Y + ShapeTextMargin / 2,
                                Math.Max(1, graphic.Width - 2 * ShapeTextMargin), Math.Max(1, graphic.Height - ShapeTextMargin));
                        }
                        break;
                }
            }
            if (tw.IsEmpty)
            {
                return tw;
            }
            Rect pixels = ToPixels(tw);
            pixels.Offset(-Viewport.X, -Viewport.Y);
            return pixels;
        }

        public bool canEditTextOfShape(int graphicId)
        {
            GraphicRecord graphic = GraphicById(graphicId);
            return graphic != null && CanHoldText(graphic);
        }

        public bool hasTextInShape(int graphicId)
        {
            Story story = GraphicById(graphicId)?.TextStory;
            return story != null && story.Length > 1;
        }

        /// <summary>
        /// Text turns with its shape unless the shape says otherwise.
        /// </summary>
        public bool rotateTextWithShape(int graphicId)
        {
            return GraphicById(graphicId)?.Props.Get("rotateText", true) ?? true;
        }

        /// <summary>
        /// The box of a shape's text in twips of the shape: inside its margins, at least one line
        /// (or <paramref name="noTextHeight"/>) high.
        /// </summary>
        public Rect getTextBoundsForTextInShape(int graphicId, double noTextHeight, bool rotateWithShape, bool fitInShape)
        {
            GraphicRecord graphic = GraphicById(graphicId);
            if (graphic == null)
            {
                return Rect.Empty;
            }
            double lines = graphic.TextStory?.Paragraphs.Count ?? 0;
            double height = lines > 0 && hasTextInShape(graphicId) ? lines * Layout.LineHeight : Math.Max(noTextHeight, Layout.LineHeight);
            double available = Math.Max(1, graphic.Height - ShapeTextMargin);
            if (fitInShape)
            {
                height = Math.Min(height, available);
            }
            return new Rect(ShapeTextMargin, ShapeTextMargin / 2, Math.Max(1, graphic.Width - 2 * ShapeTextMargin), height);
        }

        /// <summary>
        /// Where a cursor hit a shape, in pixels from the corner of the shape's text box.
        /// </summary>
        public WBEPoint getHitPointInTextBoundsFromCursor(Cursor cursor)
        {
            GraphicRecord graphic = GraphicAt(cursor);
            if (graphic == null)
            {
                return new WBEPoint(0, 0);
            }
            float x = (cursor.getX() - (float)PageRectTw(graphic.PageIndex).X - graphic.X - ShapeTextMargin) * Scale;
            return new WBEPoint(Math.Max(0, x), 0);
        }
    }
}
