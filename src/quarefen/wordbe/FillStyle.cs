namespace quarefen.wordbe;

/// <summary>
/// Fill shading styles: normal, or darken and lighten, each in two strengths.
/// </summary>
public enum FillStyle
{
    FILL_STYLE_NORMAL,
    FILL_STYLE_DARKEN,
    FILL_STYLE_DARKEN_LESS,
    FILL_STYLE_LIGHTEN,
    FILL_STYLE_LIGHTEN_LESS,
}
