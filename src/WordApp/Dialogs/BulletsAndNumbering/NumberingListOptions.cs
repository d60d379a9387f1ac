/*
 * Three ways to number a list: start new, advance value, or continue.
 */
namespace WordApp.Dialogs.BulletsAndNumbering;

public enum NumberingListOptions
{
    StartNew,
    AdvanceValue,
    ContinueFromPrevious,
}
