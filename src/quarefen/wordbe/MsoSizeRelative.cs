namespace quarefen.wordbe;

/// <summary>
/// Size reference frames numbered 0 to 7, with INVALID set to 999.
/// </summary>
public enum MsoSizeRelative
{
    MARGIN = 0,
    PAGE = 1,
    LEFT_MARGIN = 2,
    RIGHT_MARGIN = 3,
    TOP_MARGIN = 4,
    BOTTOM_MARGIN = 5,
    INNER_MARGIN = 6,
    OUTER_MARGIN = 7,
    INVALID = 999,
}
