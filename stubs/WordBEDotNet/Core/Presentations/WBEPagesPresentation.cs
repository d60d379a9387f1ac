// Stands in for the native document engine: the page view presentation.
using System;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The main text laid out on pages of their sections' sizes, one under the other; tells
    /// its delegate which pages to redraw and when the selection moves.
    /// </summary>
    public partial class WBEPagesPresentation : WBETextInRectsPresentation
    {
        private readonly WBEPagesPresentationDelegate _delegate;
        private bool _showBalloons;
        private bool _showBackground = true;
        private bool _halfTransparentMainText;
        private bool _onlyRevisionComments;

        internal WBEPagesPresentation(WBEWordDocument owner, WBEPagesPresentationDelegate presentationDelegate, int dpi) : base(owner, owner.Model.Main, null, dpi)
        {
            _delegate = presentationDelegate;
        }

        internal override void Redraw()
        {
            int pages = getPageCount();
            _delegate?.redrawPages(0, (uint)Math.Max(0, pages - 1), false);
            _delegate?.updateScroll(ScrollChanges());
        }

        /// <summary>
        /// Hands work to the program to run on its UI thread, after the current call returns.
        /// </summary>
        internal void PostOnUiThread(Action work)
        {
            _delegate?.postOnUiThread(new WBERunnable(work));
        }

        internal override void OnSelectionChanged()
        {
            _delegate?.selectionChanged();
        }

        /// <summary>
        /// An inline graphic of the main text stands where its place in the text is laid out now.
        /// </summary>
        internal override void OnDocumentChanged()
        {
            foreach (GraphicRecord graphic in Document.Graphics.Where(g => EditorView.IsInline(g) && g.End > g.Start && g.Props.Get("area", 0) == (int)HitGraphicArea.MAIN_TEXT_AREA))
            {
                graphic.PageIndex = Document.PageOf(graphic.Start);
                Editor.PlaceAtText(graphic, graphic.Start);
            }
            base.OnDocumentChanged();
        }

        internal override void OnCorrectionsChanged()
        {
            _delegate?.didApplyAutocorrect();
            _delegate?.updateAppliedCorrections();
        }

        internal override int[] PageStarts()
        {
            return Document.PageStarts();
        }

        public int getPageCount()
        {
            return PageStarts().Length;
        }

        /// <summary>
        /// A page's rectangle in the whole view, in pixels.
        /// </summary>
        public Rect getPageRectInWholeView(int page)
        {
            return ToPixels(PageRectTw(page));
        }

        public int getFirstVisiblePage()
        {
            return PageAtPixelY(Viewport.Top);
        }

        public int getLastVisiblePage()
        {
            return PageAtPixelY(Viewport.Bottom);
        }

        public override int getFirstVisibleRect()
        {
            return getFirstVisiblePage();
        }

        public override int getLastVisibleRect()
        {
            return getLastVisiblePage();
        }

        public int getFirstCachedPage()
        {
            return Math.Max(0, getFirstVisiblePage() - 1);
        }

        public int getLastCachedPage()
        {
            return Math.Min(getPageCount() - 1, getLastVisiblePage() + 1);
        }

        public override int getFirstCachedRect()
        {
            return getFirstCachedPage();
        }

        public override int getLastCachedRect()
        {
            return getLastCachedPage();
        }

        private int PageAtPixelY(double y)
        {
            Rect[] rects = PageRectsTw();
            int page = 0;
            while (page + 1 < rects.Length && rects[page + 1].Y <= y / Scale)
            {
                page++;
            }
            return page;
        }

        /// <summary>
        /// The page under a point of the viewport (pixels).
        /// </summary>
        public int getPageIdxByViewportPoint(float x, float y)
        {
            return PageAtPixelY(y + Viewport.Y);
        }

        /// <summary>
        /// The page that shows a text position of the main text.
        /// </summary>
        public int getPageForTextOffset(int textOffset)
        {
            return Document.PageOf(textOffset);
        }

        /// <summary>
        /// The text position where a page starts.
        /// </summary>
        public int getPageTextOffset(int page)
        {
            int[] starts = PageStarts();
            return Story.ParagraphStart(starts[Math.Max(0, Math.Min(page, starts.Length - 1))]);
        }

        public int getStartPageNumber(int textOffset)
        {
            return Document.SectionOf(textOffset).Props.Get("startPageNumber", -1);
        }

        public PageOrientationProperty getPageOrientation(int page)
        {
            Rect rect = PageRectTw(page);
            return rect.Width > rect.Height ? PageOrientationProperty.LANDSCAPE : PageOrientationProperty.PORTRAIT;
        }

        /// <summary>
        /// The zoom that fits a page's width, a whole page or two pages into the viewport.
        /// </summary>
        public float calculateSpecialZoomForType(ZoomType type)
        {
            float unit = Dpi / 1440f;
            float widthZoom = (float)(Viewport.Width / (PageWidthTw * unit));
            float heightZoom = (float)(Viewport.Height / (PageHeightTw * unit));
            switch (type)
            {
                case ZoomType.fitWidth:
                    return widthZoom;
                case ZoomType.fitPage:
                    return Math.Min(widthZoom, heightZoom);
                case ZoomType.fitTwoPages:
                    return Math.Min(widthZoom / 2, heightZoom);
                default:
                    return Zoom;
            }
        }

        public void setZoom(ZoomType type)
        {
            Zoom = calculateSpecialZoomForType(type);
            Redraw();
        }

        public void setZoom(ZoomType type, WBEPoint center)
        {
            setZoom(type);
        }

        public void showBalloonsPane(bool show)
        {
            _showBalloons = show;
            Redraw();
        }

        public void showBackground(bool show, bool forPdf)
        {
            _showBackground = show;
            Redraw();
        }

        public void drawMainTextWithHalfTransparency(bool halfTransparent)
        {
            _halfTransparentMainText = halfTransparent;
            Redraw();
        }

        public void setOnlyRevisionCommentsVisible(bool onlyRevisionComments)
        {
            _onlyRevisionComments = onlyRevisionComments;
            Redraw();
        }

        public bool isShowingTrackChangesSimpleMarkup()
        {
            return Owner.Visualization.simpleMarkup;
        }

        /// <summary>
        /// The bars in the margin beside changed lines (simple markup), in pixels of the page.
        /// </summary>
        public RectFVector getTrackChangesSimpleMarkupRectsForPage(int page)
        {
            RectFVector rects = new RectFVector();
            foreach (RevisionRecord revision in Document.Revisions.Where(r => Document.PageOf(r.Start) == page))
            {
                Point top = PositionTw(revision.Start);
                Rect pageRect = PageRectTw(page);
                float y = (float)(top.Y - pageRect.Y);
                rects.Add(new RectF(Layout.Margin / 2f * Scale, y * Scale, (Layout.Margin / 2f + 15) * Scale, (y + Layout.LineHeight) * Scale));
            }
            return rects;
        }
    }
}
