/*
 * Callbacks for text deleted or inserted at a position with a length, or for a changed document.
 */
namespace WordApp.ViewModels;

public delegate void TextDeletedDelegate(int atPosition, int deletedLength);

public delegate void TextDocumentChangedDelegate();

public delegate void TextInsertedDelegate(int atPosition, int insertedLength);
