/*
 * Number style that passes the TABLE4 sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class Table4 : NumberStyle
{
    public Table4() : base(NumberDefinitionEditor.NumberSequenceStyles.TABLE4)
    {
    }
}
