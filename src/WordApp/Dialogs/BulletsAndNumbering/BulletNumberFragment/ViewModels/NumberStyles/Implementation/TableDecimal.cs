/*
 * Number style that passes the TableDecimal sequence style to its NumberStyle base.
 */
using quarefen.wordbe;


namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels.NumberStyles.Implementation;

public class TableDecimal : NumberStyle
{
    public TableDecimal() : base(NumberDefinitionEditor.NumberSequenceStyles.TableDecimal)
    {
    }
}
