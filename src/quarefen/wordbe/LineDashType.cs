/*
 * Dash kinds with LD_NOT_SET at -1; LD_COUNT, 11, counts the real kinds 0 through 10.
 */
namespace quarefen.wordbe;

public enum LineDashType
{
    LD_NOT_SET = -1,
    LD_SOLID = 0,
    LD_SYS_DASH = 1,
    LD_SYS_DOT = 2,
    LD_SYS_DASH_DOT = 3,
    LD_SYS_DASH_DOT_DOT = 4,
    LD_DOT = 5,
    LD_DASH = 6,
    LD_LONG_DASH = 7,
    LD_DASH_DOT = 8,
    LD_LONG_DASH_DOT = 9,
    LD_LONG_DASH_DOT_DOT = 10,
    LD_COUNT = 11,
}
