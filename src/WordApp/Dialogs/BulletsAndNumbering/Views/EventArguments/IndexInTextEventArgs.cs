/*
 * Routed event data that carries the caret's character offset in the number format text.
 */
using System.Windows;

namespace WordApp.Dialogs.BulletsAndNumbering.Views.EventArguments
{
  public class IndexInTextEventArgs : RoutedEventArgs
  {
    public IndexInTextEventArgs(int index)
    {
      Index = index;
    }

    public int Index { get; }
  }
}
