/*
 * Placeholder inline for a number format. A TextBlock shows the value on a shaded background,
 * while ReplacementName keeps the raw name that NumberFormatTextBox writes back into its text.
 */
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
  public class ReplacementInline : InlineUIContainer
  {
    public ReplacementInline(string replacementName, string replacementValue, Brush background, TextPointer textPointer)
      : base(new TextBlock()
             {
               Text = replacementValue,
               Background = background,
             },
             textPointer)
    {
      ReplacementName = replacementName;
    }

    public string ReplacementName
    {
      get;
      set;
    }

    public string Text
    {
      // Reads and writes the shown value through the TextBlock child, which assumes Child is still
      // that TextBlock.
      get { return ((TextBlock)Child).Text; }
      set { ((TextBlock)Child).Text = value; }
    }
  }
}
