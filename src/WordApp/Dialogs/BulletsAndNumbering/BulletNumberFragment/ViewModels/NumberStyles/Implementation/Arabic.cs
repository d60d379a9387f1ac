/*
 * Number style that passes the Arabic sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class Arabic : NumberStyle
{
    public Arabic() : base(NumberDefinitionEditor.NumberSequenceStyles.Arabic)
    {
    }
}
