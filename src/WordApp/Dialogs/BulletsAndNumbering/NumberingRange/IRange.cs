/*
 * Checks whether a number fits, or may be raised or lowered, under a given number format.
 */
using quarefen.wordbe;

namespace WordApp.Dialogs.BulletsAndNumbering.NumberingRange;

public interface IRange
{
    bool InRange(int newNumbering, NumberFormatProperty numberFormat);
    bool CanIncrease(int number, NumberFormatProperty numberFormat);
    bool CanDecrease(int number, NumberFormatProperty numberFormat);
}
