/*
 * The handler type that ContextPopupEventArgs casts to when it invokes listeners.
 */
namespace MiraLor
{
    public delegate void ContextPopupEventHandler(object sender, ContextPopupEventArgs args);
}
