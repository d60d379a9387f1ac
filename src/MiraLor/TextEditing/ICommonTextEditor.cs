using System.Windows;

namespace TextEditing
{
    /// <summary>
    /// The text inside the graphic being edited: whether it has or can have text, whether that text is
    /// being edited and where it lies in the graphic.
    /// </summary>
    public interface ICommonTextEditor
    {
        bool CanEditText { get; }

        bool HasText { get; }

        bool IsEditingText { get; }

        Rect TextBoundsInGraphic { get; }
    }
}
