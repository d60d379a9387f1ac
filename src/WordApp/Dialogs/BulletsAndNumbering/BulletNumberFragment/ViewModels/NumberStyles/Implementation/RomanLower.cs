/*
 * Number style that passes the RomanLower sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class RomanLower : NumberStyle
{
    public RomanLower() : base(NumberDefinitionEditor.NumberSequenceStyles.RomanLower)
    {
    }
}
