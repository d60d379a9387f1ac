namespace quarefen.wordbe;

/// <summary>
/// Margin presets 0 to 4; MarginNone is -1 and MarginCOUNT, 5, counts the presets.
/// </summary>
public enum SectionPropertiesMargin
{
    MarginNone = -1,
    Normal = 0,
    Narrow = 1,
    Moderate = 2,
    Wide = 3,
    Mirror = 4,
    MarginCOUNT = 5,
}
