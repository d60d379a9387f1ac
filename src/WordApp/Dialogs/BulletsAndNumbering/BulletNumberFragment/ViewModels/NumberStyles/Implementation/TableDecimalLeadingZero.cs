/*
 * Number style that passes the TableDecimalLeadingZero sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class TableDecimalLeadingZero : NumberStyle
{
    public TableDecimalLeadingZero() :
        base(NumberDefinitionEditor.NumberSequenceStyles.TableDecimalLeadingZero)
    {
    }
}
