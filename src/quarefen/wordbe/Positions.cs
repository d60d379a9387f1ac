namespace quarefen.wordbe;

/// <summary>
/// Positioning modes: static, absolute or relative.
/// </summary>
public enum Positions
{
    Static,
    Absolute,
    Relative,
}
