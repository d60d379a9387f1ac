/*
 * Line dash styles, with SOLID as the zero default.
 */
namespace quarefen.wordbe;

public enum DashStyles
{
    SOLID,
    SHORTDASH,
    SHORTDOT,
    SHORTDASHSDOT,
    SHORTDASHDOTDOT,
    DOT,
    DASH,
    LONGDASH,
    DASHDOT,
    LONGDASHDOT,
    LONGDASHDOTDOT,
}
