// Stands in for the native document engine: linked text boxes shown in several rectangles.
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The story of linked text boxes; the stand-in shows it in the first box's rectangle.
    /// </summary>
    public partial class WBEMultiRectSubDocPresentation : WBETextInRectsPresentation
    {
        private readonly WBEMultiRectSubDocPresentationDelegate _delegate;
        private readonly GraphicRecord _box;

        internal WBEMultiRectSubDocPresentation(WBEWordDocument owner, GraphicRecord box, WBEMultiRectSubDocPresentationDelegate presentationDelegate, int dpi)
            : base(owner, box.TextStory, null, dpi)
        {
            _box = box;
            _delegate = presentationDelegate;
        }

        internal override int[] PageStarts()
        {
            return new[] { 0 };
        }

        internal override Rect PageRectTw(int page)
        {
            return new Rect(_box.X, _box.Y, _box.Width, _box.Height);
        }

        internal override void Redraw()
        {
            _delegate?.redrawRects(0, 0, false);
        }

        internal override void OnSelectionChanged()
        {
            _delegate?.selectionChanged();
        }

        internal override void OnCorrectionsChanged()
        {
            _delegate?.didApplyAutocorrect();
            _delegate?.updateAppliedCorrections();
        }

        public void updateTextBoxesRects()
        {
            Redraw();
        }

        /// <summary>
        /// The rectangle of the box being edited, in pixels.
        /// </summary>
        public Rect updateAndGetActiveTextBoxRect()
        {
            return ToPixels(new Rect(_box.X, _box.Y, _box.Width, _box.Height));
        }
    }
}
