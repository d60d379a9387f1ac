namespace WordApp.Sidebars.PageBorders.Models
{
    /// <summary>
    /// The timer of the UI thread that a model with an undo history uses to group its changes.
    /// </summary>
    public interface IDispatcherTimer
    {
    }
}
