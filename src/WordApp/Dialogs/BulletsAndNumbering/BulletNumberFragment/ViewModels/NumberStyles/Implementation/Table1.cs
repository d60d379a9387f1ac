/*
 * Number style that passes the TABLE1 sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class Table1 : NumberStyle
{
    public Table1() : base(NumberDefinitionEditor.NumberSequenceStyles.TABLE1)
    {
    }
}
