/*
 * Number style that passes the DigitInCircle sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class DigitInCircle : NumberStyle
{
    public DigitInCircle() : base(NumberDefinitionEditor.NumberSequenceStyles.DigitInCircle)
    {
    }
}
