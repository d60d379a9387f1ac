using Prism.Mvvm;

namespace WordApp.Dialogs.BulletsAndNumbering.BulletNumberFragment.ViewModels
{
    /// <summary>
    /// Base of the view models of the fragments (bullet, number) that the bullets and numbering
    /// dialog shows for a list level.
    /// </summary>
    public abstract class BaseFragmentViewModel : BindableBase
    {
    }
}
