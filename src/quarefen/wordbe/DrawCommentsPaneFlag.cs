/*
 * Comment pane drawing modes: none, a single item or balloons.
 */
namespace quarefen.wordbe;

public enum DrawCommentsPaneFlag
{
    None,
    SingleItem,
    Balloons,
}
