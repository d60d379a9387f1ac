/*
 * Exposes the four side border properties and applies them to an editor view over a chosen range,
 * or resets and refreshes them.
 */
using quarefen.wordbe;

namespace WordApp.Sidebars.PageBorders;

public interface IBorderEditor
{
    BorderOptionalProperty LeftBorderProp { get; }
    BorderOptionalProperty RightBorderProp { get; }
    BorderOptionalProperty TopBorderProp { get; }
    BorderOptionalProperty BottomBorderProp { get; }

    void Apply(EditorView editorView, ApplyRange applyRange);
    void ResetAndRefresh(EditorView editorView);
}
