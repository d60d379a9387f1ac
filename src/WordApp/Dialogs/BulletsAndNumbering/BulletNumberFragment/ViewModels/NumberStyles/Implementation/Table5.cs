/*
 * Number style that passes the TABLE5 sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class Table5 : NumberStyle
{
    public Table5() : base(NumberDefinitionEditor.NumberSequenceStyles.TABLE5)
    {
    }
}
