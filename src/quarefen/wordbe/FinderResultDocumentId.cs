/*
 * Where a find result lies; unlike DocumentEditorTextId, all text boxes share one member.
 */
namespace quarefen.wordbe;

public enum FinderResultDocumentId
{
    mainText,
    footnote,
    endnote,
    comment,
    header,
    footer,
    textbox,
}
