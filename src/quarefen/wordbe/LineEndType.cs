namespace quarefen.wordbe;

/// <summary>
/// Line end shapes; LE_NOT_SET is -1 and LE_NONE is 0.
/// </summary>
public enum LineEndType
{
    LE_NOT_SET = -1,
    LE_NONE = 0,
    LE_TRIANGLE = 1,
    LE_STEALTH = 2,
    LE_DIAMOND = 3,
    LE_OVAL = 4,
    LE_ARROW = 5,
}
