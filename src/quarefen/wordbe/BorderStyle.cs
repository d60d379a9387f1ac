/*
 * Border line styles; NIL is the zero default and differs from NONE, and the border-editor code
 * compares against NIL to find borders that have a set style.
 */
namespace quarefen.wordbe;

public enum BorderStyle
{
    NIL,
    NONE,
    SINGLE,
    THICK,
    DOUBLE,
    DOTTED,
    DASHED,
    DOTDASH,
    DOTDOTDASH,
    TRIPLE,
    THINTHICKSMALLGAP,
    THICKTHINSMALLGAP,
    THINTHICKTHINSMALLGAP,
    THINTHICKMEDIUMGAP,
    THICKTHINMEDIUMGAP,
    THINTHICKTHINMEDIUMGAP,
    THINTHICKLARGEGAP,
    THICKTHINLARGEGAP,
    THINTHICKTHINLARGEGAP,
    WAVE,
    DOUBLEWAVE,
    DASHSMALLGAP,
    DASHDOTSTROKED,
    THREEDEMBOSS,
    THREEDENGRAVE,
    OUTSET,
    INSET,
}
