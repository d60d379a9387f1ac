/*
 * Number style that passes the Ordinal sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class Ordinal : NumberStyle
{
    public Ordinal() : base(NumberDefinitionEditor.NumberSequenceStyles.Ordinal)
    {
    }
}
