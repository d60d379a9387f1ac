namespace quarefen.wordbe;

/// <summary>
/// Page orientation: portrait, which is the zero default, or landscape.
/// </summary>
public enum PageOrientationProperty
{
    PORTRAIT,
    LANDSCAPE,
}
