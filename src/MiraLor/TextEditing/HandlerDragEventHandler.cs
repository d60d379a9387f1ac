using MiraLor.ViewModels;

namespace TextEditing
{
    /// <summary>
    /// A resize or adjust handle of the selected shapes started or ended being dragged.
    /// </summary>
    public delegate void HandlerDragEventHandler(IPointViewModel handlerModel);
}
