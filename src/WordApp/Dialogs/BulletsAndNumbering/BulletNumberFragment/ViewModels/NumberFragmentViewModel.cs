/*
 * Fragment view model that exposes a settable number definition editor.
 */
using quarefen.wordbe;

namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels;

public class NumberFragmentViewModel : BaseFragmentViewModel
{
    public NumberDefinitionEditor NumberDefinition { get; set; }
}
