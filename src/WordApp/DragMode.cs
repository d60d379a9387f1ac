/*
 * Two drag modes: Rectangular or CentralSymetry.
 */
namespace WordApp;

internal enum DragMode
{
    Rectangular,
    CentralSymetry,
}
