/*
 * Editor text parts: main text, notes, comments, headers, footers and their text boxes.
 */
namespace quarefen.wordbe;

public enum DocumentEditorTextId
{
    mainText,
    footnote,
    endnote,
    comment,
    header,
    footer,
    mainTextTextbox,
    headerTextbox,
    footerTextbox,
}
