/*
 * Number style that passes the DigitInParenthesis sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class DigitInParenthesis : NumberStyle
{
    public DigitInParenthesis() : base(NumberDefinitionEditor.NumberSequenceStyles.DigitInParenthesis)
    {
    }
}
