namespace quarefen.wordbe;

/// <summary>
/// Position reference frames; CHAR and LINE share the value 3, so they compare equal.
/// </summary>
public enum MsoPostitionslRelative
{
    MARGIN = 0,
    PAGE = 1,
    TEXT = 2,
    CHAR = 3,
    LINE = 3,
    INNER_MARGIN = 4,
    RIGHT_MARGIN = 5,
    LEFT_MARGIN = 6,
    OUTER_MARGIN = 7,
    BOTTOM_MARGIN = 8,
    TOP_MARGIN = 9,
    INVALID = 999,
}
