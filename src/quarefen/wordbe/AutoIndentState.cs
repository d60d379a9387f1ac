/*
 * Auto-indent states: no indent, tab, first-line indent, center or right.
 */
namespace quarefen.wordbe;

public enum AutoIndentState
{
    noIndent,
    leftTab,
    leftFirstLineIndent,
    center,
    right,
}
