using System.Windows;

namespace MiraLor.Controls
{
    /// <summary>
    /// Maps a point over the shape editor to a place in the text, so that an inline shape being dragged
    /// shows where it would land.
    /// </summary>
    public interface IShapeEditorPosition
    {
        /// <summary>
        /// The caret rectangle (in the whole view) for the point, given relative to the shape editor, and
        /// the text position it stands for.
        /// </summary>
        Rect InlinePositionForPoint(Point positionRelativeToEditor, out int textPosition);
    }
}
