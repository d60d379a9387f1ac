namespace MiraLor
{
    /// <summary>
    /// What the application hands to its window's view model.
    /// </summary>
    public interface IWindowViewModelParams
    {
    }
}
