// Stands in for the native document engine: the base of the document presentations.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Shows a story of a document and edits it through its EditorView. Layout is plain: pages
    /// of their sections' sizes one under the other, one text line per paragraph, a fixed
    /// width per character; positions in the view are pixels (twips × dpi / 1440 × zoom).
    /// </summary>
    public partial class WBEDocPresentation : EngineObject
    {
        internal readonly WBEWordDocument Owner;
        internal readonly EditorView Editor;
        internal readonly int Dpi;
        internal float Zoom = 1f;
        internal Rect Viewport = new Rect(0, 0, 800, 600);
        private readonly List<ITextDocumentListener> _textListeners = new List<ITextDocumentListener>();
        private bool _showFormattingSymbols;
        private bool _showTableGridLines = true;
        private bool _zoomWithoutRedraw;

        internal WBEDocPresentation(WBEWordDocument owner, Story story, int dpi)
        {
            Owner = owner;
            Dpi = dpi > 0 ? dpi : 96;
            Editor = new EditorView(owner.Model, story, this);
            owner.Model.Changed += OnModelChanged;
        }

        private bool _closed;

        /// <summary>
        /// Every change of the document (through any editor) redraws the presentation.
        /// </summary>
        private void OnModelChanged(object sender, EventArgs args)
        {
            if (!_closed)
            {
                Editor.ResolveSelectedGraphics();
                OnDocumentChanged();
            }
        }

        internal TextDocument Document => Owner.Model;

        internal Story Story => Editor.Story;

        /// <summary>
        /// Pixels per twip at the current zoom.
        /// </summary>
        internal float Scale => Dpi / 1440f * Zoom;

        internal float PageWidthTw => Convert.ToSingle(Document.Sections[0].Props.Get<object>("pageWidth", TextDocument.PageWidth));

        internal float PageHeightTw => Convert.ToSingle(Document.Sections[0].Props.Get<object>("pageHeight", TextDocument.PageHeight));

        public EditorView getEditorView()
        {
            return Editor;
        }

        /// <summary>
        /// Called after each change of the document: redraw and tell the selection.
        /// </summary>
        internal virtual void OnDocumentChanged()
        {
            if (!_zoomWithoutRedraw)
            {
                Redraw();
            }
            OnSelectionChanged();
        }

        internal virtual void OnSelectionChanged()
        {
        }

        /// <summary>
        /// Called after the editor made an auto-correction: the delegate shows its button.
        /// </summary>
        internal virtual void OnCorrectionsChanged()
        {
        }

        internal virtual void Redraw()
        {
        }

        private (Rect, float, float, float) _reportedScroll;

        /// <summary>
        /// What changed since the last report, as the delegates' updateScroll reads it: 1 the
        /// viewport, 2 the whole width, 4 the whole height, 8 the zoom.
        /// </summary>
        internal uint ScrollChanges()
        {
            (Rect, float, float, float) now = (Viewport, wholeWidth(), wholeHeight(), Zoom);
            uint flags = (now.Item1 != _reportedScroll.Item1 ? 1u : 0u) | (now.Item2 != _reportedScroll.Item2 ? 2u : 0u)
                | (now.Item3 != _reportedScroll.Item3 ? 4u : 0u) | (now.Item4 != _reportedScroll.Item4 ? 8u : 0u);
            _reportedScroll = now;
            return flags;
        }

        internal void NotifyTextInserted(int pos, int length)
        {
            foreach (ITextDocumentListener listener in _textListeners.ToArray())
            {
                listener.notifyTextInserted(pos, length);
            }
        }

        internal void NotifyTextDeleted(int pos, int length)
        {
            foreach (ITextDocumentListener listener in _textListeners.ToArray())
            {
                listener.notifyTextDeleted(pos, length);
            }
        }

        internal void NotifyTextStyleChanged(int pos, int length, int flags)
        {
            foreach (ITextDocumentListener listener in _textListeners.ToArray())
            {
                listener.notifyTextStyleChanged(pos, length, flags, new InvalidateInfo());
            }
        }

        public void registerTextChangeListener(ITextDocumentListener listener)
        {
            if (listener != null && !_textListeners.Contains(listener))
            {
                _textListeners.Add(listener);
            }
        }

        public void unregisterTextChangeListener(ITextDocumentListener listener)
        {
            _textListeners.Remove(listener);
        }

        public Cursor getCursor()
        {
            return Editor.getMovingCursor();
        }

        public Selection getSelection()
        {
            return Editor.getSelection();
        }

        public void setSelection(Cursor cursor, bool extend)
        {
            if (cursor != null)
            {
                Editor.moveCursorAndExtendSelection(cursor.getTextPos(), extend, false);
            }
        }

        public void goTo(int start, int end)
        {
            Editor.goTo(start, end);
        }

        /// <summary>
        /// Types text at the selection (the input method and keyboard text).
        /// </summary>
        public void handleText(string text, int languageCode)
        {
            if (!string.IsNullOrEmpty(text))
            {
                Editor.InsertText(text);
                Owner.RecordRepeat(editor => editor.InsertText(text));
            }
        }

        public void handleText(String text, int languageCode)
        {
            handleText(text?.toString(), languageCode);
        }

        public void replaceText(int start, int end, string text, int languageCode)
        {
            Editor.replaceTextRange(start, end, new String(text ?? ""), languageCode);
        }

        // Layout: twips of the story in the whole view, one line per paragraph.

        /// <summary>
        /// The paragraph index that starts each page of this presentation.
        /// </summary>
        internal virtual int[] PageStarts()
        {
            return Editor.IsMain ? Document.PageStarts() : new[] { 0 };
        }

        internal int PageOfParagraph(int paragraph)
        {
            int[] starts = PageStarts();
            int page = 0;
            while (page + 1 < starts.Length && starts[page + 1] <= paragraph)
            {
                page++;
            }
            return page;
        }

        /// <summary>
        /// A page's rectangle in the whole view, in twips.
        /// </summary>
        internal virtual Rect PageRectTw(int page)
        {
            Rect[] rects = PageRectsTw();
            return rects[Math.Max(0, Math.Min(page, rects.Length - 1))];
        }

        /// <summary>
        /// The pages one under the other, centred, each of its section's size (the section its
        /// first paragraph is in; the first section outside the main text), in twips.
        /// </summary>
        internal Rect[] PageRectsTw()
        {
            int[] starts = PageStarts();
            Rect[] rects = new Rect[starts.Length];
            double y = 0;
            int sections = 0;
            for (int page = 0; page < starts.Length; page++)
            {
                for (int pi = page > 0 ? starts[page - 1] : 0; Editor.IsMain && pi < starts[page]; pi++)
                {
                    sections += Story.Paragraphs[pi].EndsSection ? 1 : 0;
                }
                PropertyStore section = Document.Sections[Math.Min(sections, Document.Sections.Count - 1)].Props;
                rects[page] = new Rect(0, y, Convert.ToSingle(section.Get<object>("pageWidth", TextDocument.PageWidth)), Convert.ToSingle(section.Get<object>("pageHeight", TextDocument.PageHeight)));
                y = rects[page].Bottom + Layout.PageGap;
            }
            double width = rects.Max(rect => rect.Width);
            for (int page = 0; page < rects.Length; page++)
            {
                rects[page].X = (width - rects[page].Width) / 2;
            }
            return rects;
        }

        /// <summary>
        /// Where a text position is in the whole view, in twips (the top of its line).
        /// </summary>
        internal Point PositionTw(int pos)
        {
            int pi, offset;
            Story.Locate(pos, out pi, out offset);
            int page = PageOfParagraph(pi);
            Rect rect = PageRectTw(page);
            int line = pi - PageStarts()[page];
            return new Point(rect.X + Layout.Margin + offset * Layout.CharWidth, rect.Y + Layout.Margin + line * Layout.LineHeight);
        }

        /// <summary>
        /// The text position nearest to a point of the whole view, in twips.
        /// </summary>
        internal int PositionAtTw(double x, double y)
        {
            int[] starts = PageStarts();
            Rect[] rects = PageRectsTw();
            int page = 0;
            while (page + 1 < starts.Length && rects[page + 1].Y <= y)
            {
                page++;
            }
            Rect rect = rects[page];
            int last = page + 1 < starts.Length ? starts[page + 1] - 1 : Story.Paragraphs.Count - 1;
            int pi = Math.Max(starts[page], Math.Min(last, starts[page] + (int)Math.Floor((y - rect.Y - Layout.Margin) / Layout.LineHeight)));
            int offset = (int)Math.Round((x - rect.X - Layout.Margin) / Layout.CharWidth);
            offset = Math.Max(0, Math.Min(offset, Story.Paragraphs[pi].Length));
            return Story.ParagraphStart(pi) + offset;
        }

        internal Rect ToPixels(Rect twips)
        {
            return twips.IsEmpty ? twips : new Rect(twips.X * Scale, twips.Y * Scale, twips.Width * Scale, twips.Height * Scale);
        }

        /// <summary>
        /// The cursor under a point of the viewport, in pixels.
        /// </summary>
        public Cursor getCursorFromViewPoint(WBEPoint point)
        {
            return CursorAtViewPoint(point.x(), point.y());
        }

        /// <summary>
        /// The cursor under a point of the viewport; within the hit tolerance of a border of a
        /// table cell it is on that border (a column border, or the bottom of a row).
        /// </summary>
        public Cursor getCursorFromViewPoint(WBEPoint point, CursorHitParams parameters)
        {
            Cursor cursor = CursorAtViewPoint(point.x(), point.y());
            int tolerance = parameters?.TableBorderHitTolerance ?? 0;
            Rect cell = CellRectTw(cursor.getTextPos());
            if (tolerance > 0 && !cell.IsEmpty)
            {
                double xTw = (point.x() + Viewport.X) / Scale;
                double yTw = (point.y() + Viewport.Y) / Scale;
                if (Math.Abs(xTw - cell.Right) <= tolerance || Math.Abs(xTw - cell.Left) <= tolerance)
                {
                    cursor.TableBorderHit = true;
                }
                else if (Math.Abs(yTw - cell.Bottom) <= tolerance)
                {
                    cursor.TableBorderHit = true;
                    cursor.TableBorderHorizontal = true;
                }
            }
            return cursor;
        }

        internal Cursor CursorAtViewPoint(double x, double y)
        {
            double xTw = (x + Viewport.X) / Scale;
            double yTw = (y + Viewport.Y) / Scale;
            int pos = PositionAtTw(xTw, yTw);
            Cursor cursor = Cursor.At(Editor, pos);
            cursor.X = (int)xTw;
            Rect page = PageRectTw(cursor.PageIdx);
            cursor.Y = (int)(yTw - page.Y);
            GraphicRecord graphic = Editor.IsMain ? Document.Graphics.OrderBy(g => g.Props.Get("zOrder", 0)).ThenBy(g => g.Id).LastOrDefault(g => g.PageIndex == cursor.PageIdx &&
                new Rect(page.X + g.X, page.Y + g.Y, g.Width, g.Height).Contains(xTw, yTw)) : null;
            if (graphic != null)
            {
                cursor.GraphicId = graphic.Id;
                cursor.GraphicTextPos = graphic.Start;
                cursor.InTextBox = graphic.Kind == GraphicKind.TextBox;
            }
            return cursor;
        }

        /// <summary>
        /// Moves the cursor to a point of the viewport (pixels), extending the selection when
        /// select is set (a mouse drag); answers the new cursor.
        /// </summary>
        public Cursor moveCursorToViewPoint(double x, double y, bool select)
        {
            Cursor cursor = CursorAtViewPoint(x, y);
            Editor.moveCursorAndExtendSelection(cursor.getTextPos(), select, false);
            return cursor;
        }

        public bool moveCursorUpByScreen(bool extendSelection)
        {
            int lines = Math.Max(1, (int)(Viewport.Height / Scale / Layout.LineHeight));
            int before = Editor.Active;
            Editor.MoveLines(-lines, extendSelection);
            return Editor.Active != before;
        }

        public bool moveCursorDownByScreen(bool extendSelection)
        {
            int lines = Math.Max(1, (int)(Viewport.Height / Scale / Layout.LineHeight));
            int before = Editor.Active;
            Editor.MoveLines(lines, extendSelection);
            return Editor.Active != before;
        }

        /// <summary>
        /// The rectangle of the character after a cursor, in viewport pixels.
        /// </summary>
        public Rect getSymbolRectInViewportAtCursor(Cursor cursor)
        {
            Point p = PositionTw(cursor?.getTextPos() ?? Editor.Active);
            return new Rect(p.X * Scale - Viewport.X, p.Y * Scale - Viewport.Y, Layout.CharWidth * Scale, Layout.LineHeight * Scale);
        }

        internal Rect CursorBoxInViewport(Cursor cursor)
        {
            Point p = PositionTw(cursor?.getTextPos() ?? Editor.Active);
            return new Rect(p.X * Scale - Viewport.X, p.Y * Scale - Viewport.Y, 1, Layout.LineHeight * Scale);
        }

        public Rect getViewportRect()
        {
            return Viewport;
        }

        public void setViewportRect(Rect viewport)
        {
            Viewport = viewport;
            Redraw();
        }

        public float getZoom()
        {
            return Zoom;
        }

        public void setZoom(float zoom, WBEPoint center)
        {
            Zoom = Math.Max(0.1f, Math.Min(5f, zoom));
            Redraw();
        }

        public void setZoom(float zoom)
        {
            setZoom(zoom, null);
        }

        public void setZoom(float zoom, WBEPoint center, WBEPoint start)
        {
            setZoom(zoom, center);
        }

        public void enableZoomWithoutRedraw(bool enable)
        {
            _zoomWithoutRedraw = enable;
            if (!enable)
            {
                Redraw();
            }
        }

        public float getScaleTwipsToPixels()
        {
            return Scale;
        }

        public virtual float wholeWidth()
        {
            return (float)PageRectsTw().Max(rect => rect.Width) * Scale;
        }

        public virtual float wholeHeight()
        {
            return (float)PageRectsTw().Last().Bottom * Scale;
        }

        /// <summary>
        /// True when the whole document is laid out (always: layout is immediate here).
        /// </summary>
        public bool isWholeDocumentWrapped()
        {
            return true;
        }

        public bool isShowingFormatingSymbols()
        {
            return _showFormattingSymbols;
        }

        public void showFormatingSymbols(bool show)
        {
            _showFormattingSymbols = show;
            Redraw();
        }

        public bool isShowingTableGridLines()
        {
            return _showTableGridLines;
        }

        public void showTableGridLines(bool show)
        {
            _showTableGridLines = show;
            Redraw();
        }

        public DocumentStatisticCollector getDocumentStatistics()
        {
            return new DocumentStatisticCollector(Document, Editor.SelectionStart, Editor.SelectionEnd);
        }

        public SubDocumentInfo getCurrentEditingSubDocumentInfo()
        {
            return (ActiveSubPresentation?.Editor ?? Editor).SubDocument ?? new SubDocumentInfo();
        }

        public void closeDocument()
        {
            _closed = true;
            Document.Changed -= OnModelChanged;
            _textListeners.Clear();
        }

        public void disableSystemLanguagePreference()
        {
        }
    }
}
