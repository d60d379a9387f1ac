/*
 * Callbacks that a find-and-replace run raises on its dialog: hits with position and length,
 * replacements, misses, boundaries reached, cancellation, and replace bracketing.
 */
namespace WordApp.Dialogs;

public interface IFindReplaceDialogAdapter
{
    void found(int pos, int length);
    void foundContainsHiddenText();
    void replaced(int pos, int length, string replace);
    void notFound();
    void notFoundForReplace(int lastFoundPos, int length);
    void endOfDocumentReached();
    void startPosReached();
    void cancelled();
    void beginReplace();
    void endReplace();
}
