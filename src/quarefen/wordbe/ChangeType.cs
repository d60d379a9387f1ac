/*
 * Document change kinds, with Unknown as the zero default.
 */
namespace quarefen.wordbe;

public enum ChangeType
{
    Unknown,
    BookmarksChanged,
    SubdocumentGraphicsChanged,
    ThemeChanged,
    StyleChanged,
    TrackingStateChanged,
    AuthorsChanged,
}
