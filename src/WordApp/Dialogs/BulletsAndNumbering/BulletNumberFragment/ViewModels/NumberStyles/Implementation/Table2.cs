/*
 * Number style that passes the TABLE2 sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class Table2 : NumberStyle
{
    public Table2() : base(NumberDefinitionEditor.NumberSequenceStyles.TABLE2)
    {
    }
}
