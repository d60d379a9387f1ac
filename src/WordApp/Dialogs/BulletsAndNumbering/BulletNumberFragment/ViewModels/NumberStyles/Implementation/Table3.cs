/*
 * Number style that passes the TABLE3 sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class Table3 : NumberStyle
{
    public Table3() : base(NumberDefinitionEditor.NumberSequenceStyles.TABLE3)
    {
    }
}
