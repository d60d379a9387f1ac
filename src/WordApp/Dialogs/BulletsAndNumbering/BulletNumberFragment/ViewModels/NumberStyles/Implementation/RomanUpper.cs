/*
 * Number style that passes the RomanUpper sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class RomanUpper : NumberStyle
{
    public RomanUpper() : base(NumberDefinitionEditor.NumberSequenceStyles.RomanUpper)
    {
    }
}
