/*
 * File formats; negative values report access denied or unsupported, and zero means unknown.
 */
namespace quarefen.wordbe;

public enum Format
{
    ACCESS_DENIED = -2,
    UNSUPPORTED = -1,
    UNKNOWN = 0,
    PLAIN_TEXT = 1,
    DOC = 2,
    DOCX = 3,
    RTF = 4,
    ODT = 5,
}
