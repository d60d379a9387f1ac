namespace quarefen.wordbe;

/// <summary>
/// Horizontal position kinds; INVALID is -999, outside the 0 to 5 range.
/// </summary>
public enum MsoPositionsHorizontal
{
    ABSOLUTE_POS = 0,
    LEFT = 1,
    CENTER = 2,
    RIGHT = 3,
    INSIDE = 4,
    OUTSIDE = 5,
    INVALID = -999,
}
