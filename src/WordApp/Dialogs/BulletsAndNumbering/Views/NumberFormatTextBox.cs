/*
 * Edits a list number format string in which named placeholders appear as shaded boxes showing
 * their current values. The raw Text is split on the placeholder names into Runs and
 * ReplacementInlines inside one paragraph of the templated RichTextBox. Typing is written back
 * into Text by joining the Run text with the placeholder names. Two flags keep this from looping:
 * write-back happens only while a key is down, and rebuilding is skipped while a write-back is
 * running. The caret offset is reported through the bubbling IndexInTextChanged event, and copy
 * and paste are blocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WordApp.Dialogs.BulletsAndNumbering.Views.EventArguments;
using System.Windows.Input;
using System.Windows.Media;

namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
  [TemplatePart(Name = "PART_RichTextBox", Type = typeof(RichTextBox))]
  public class NumberFormatTextBox : UserControl
  {
    public static readonly RoutedEvent IndexInTextChangedEvent = EventManager.RegisterRoutedEvent("IndexInTextChanged",
      RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumberFormatTextBox));

    public static readonly DependencyProperty ReplacementsBackgroundProperty = DependencyProperty.Register(
           "ReplacementsBackground",
           typeof(Brush),
           typeof(NumberFormatTextBox),
           new PropertyMetadata(Brushes.Gray, ReplacementsBackgroundChanged));

    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
           "Text",
           typeof(string),
           typeof(NumberFormatTextBox),
           new PropertyMetadata(null, TextChanged));

    public static readonly DependencyProperty ReplacementsProperty = DependencyProperty.Register(
           "Replacements",
           typeof(IReplacements),
           typeof(NumberFormatTextBox),
           new PropertyMetadata(null, ReplacementsChanged));

    /// <summary>
    /// True only while RichTextBox_TextChanged runs. The Text and Replacements callbacks check it
    /// so a write-back does not rebuild the paragraph.
    /// </summary>
    private bool textChangedProcessing = false;

    private readonly Paragraph paragraph;

    /// <summary>
    /// Set on key down and cleared on key up, so only typing writes the document back into Text.
    /// Programmatic rebuilds of the inlines do not.
    /// </summary>
    private bool enableTextChangeProcessing = false;

    private RichTextBox richTextBox;

    private IReplacements replacements;
    /// <summary>
    /// Starts at -1 so the first selection change always raises IndexInTextChanged.
    /// </summary>
    private int indexInText = -1;

    /// <summary>
    /// One entry per placeholder name, used to update the shown values in place when Replacements
    /// changes. If a name occurs twice, the entry holds the later inline.
    /// </summary>
    private readonly Dictionary<string, ReplacementInline> replacementItems;

    public NumberFormatTextBox()
    {
      paragraph = new Paragraph();
      indexInText = -1;
      replacementItems = new Dictionary<string, ReplacementInline>();
    }

    /// <summary>
    /// A very wide page makes the paragraph lay out on a single line instead of wrapping at the
    /// control width.
    /// </summary>
    private static double MaxFlowDocumentWidth { get; } = 1e6;

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // The template must supply PART_RichTextBox, because the following lines use it without a
      // null check.
      richTextBox = GetTemplateChild("PART_RichTextBox") as RichTextBox;
      richTextBox.Document = new FlowDocument(paragraph);
      richTextBox.Document.PageWidth = MaxFlowDocumentWidth;
      // Text or Replacements may have been set before the template was applied, when rebuilding
      // was skipped, so the inlines are generated now.
      GenerateParagraphInlines(Text);

      // Both clipboard handlers cancel the command, so copy and paste do nothing in this box.
      DataObject.AddPastingHandler(richTextBox, OnPastingCommand);
      DataObject.AddCopyingHandler(richTextBox, OnCopyingCommand);

      richTextBox.PreviewKeyDown += NumberFormatRichTextBox_PreviewKeyDown;
      richTextBox.PreviewKeyUp += NumberFormatRichTextBox_PreviewKeyUp;
      richTextBox.SelectionChanged += RichTextBox_SelectionChanged;
      richTextBox.TextChanged += RichTextBox_TextChanged;
    }

    private void RichTextBox_SelectionChanged(object sender, RoutedEventArgs e)
    {
      var startPointer = richTextBox.Document.ContentStart;
      var endPointer = richTextBox.CaretPosition;
      // The offset is the length of the text from the document start to the caret; for example, a
      // caret after ab gives 2.
      var range = new TextRange(startPointer, endPointer);

      if (indexInText != range.Text.Length)
      {
        indexInText = range.Text.Length;
        var newArgs = new IndexInTextEventArgs(indexInText)
        {
          RoutedEvent = NumberFormatTextBox.IndexInTextChangedEvent
        };

        OnIndexInTextChanged(newArgs);
      }
    }

    protected virtual void OnIndexInTextChanged(IndexInTextEventArgs eventArgs)
    {
      RaiseEvent(eventArgs);
    }

    private void OnCopyingCommand(object sender, DataObjectCopyingEventArgs e)
    {
      e.CancelCommand();
    }

    private void OnPastingCommand(object sender, DataObjectPastingEventArgs e)
    {
      e.CancelCommand();
    }

    public event RoutedEventHandler IndexInTextChanged
    {
      add { AddHandler(IndexInTextChangedEvent, value); }
      remove { RemoveHandler(IndexInTextChangedEvent, value); }
    }

    public Brush ReplacementsBackground
    {
      get
      {
        return (Brush)GetValue(ReplacementsBackgroundProperty);
      }
      set
      {
        SetValue(ReplacementsBackgroundProperty, value);
      }
    }

    public string Text
    {
      get
      {
        return (string)GetValue(TextProperty);
      }
      set
      {
        SetValue(TextProperty, value);
      }
    }

    public IReplacements Replacements
    {
      get
      {
        return (IReplacements)GetValue(ReplacementsProperty);
      }
      set
      {
        SetValue(ReplacementsProperty, value);
      }
    }

    private void RichTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      textChangedProcessing = true;
      if (enableTextChangeProcessing && paragraph != null)
      {
        // Runs give their literal text, and placeholders give their name rather than the shown
        // value, so Text keeps the raw format. For example, a Run Level, a placeholder named %1
        // showing 1, and a Run with a period give Level %1.
        var builder = new StringBuilder();

        foreach (var inline in paragraph.Inlines)
        {
          if (inline is Run run)
            builder.Append(run.Text);
          else if (inline is ReplacementInline replacement)
            builder.Append(replacement.ReplacementName);
        }

        // Setting Text fires the TextChanged callback, and its rebuild is skipped because the flag
        // is still set.
        Text = builder.ToString();
      }

      textChangedProcessing = false;
    }

    private static void ReplacementsBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var numberFormat = (NumberFormatTextBox)d;
      // Only existing placeholder inlines are recolored here; new ones take the brush when they
      // are created.
      foreach (var item in numberFormat.paragraph.Inlines.OfType<ReplacementInline>())
      {
        item.Background = numberFormat.ReplacementsBackground;
      }
    }

    private static void TextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var oldValue = e.OldValue as string;
      var newValue = e.NewValue as string;
      // Rebuilds only when the string really differs.
      if (!string.Equals(oldValue, newValue))
      {
        ((NumberFormatTextBox)d).GenerateParagraphInlines(newValue);
      }
    }

    public static void ReplacementsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var oldValue = (IReplacements)e.OldValue;
      var newValue = (IReplacements)e.NewValue;

      if (newValue != oldValue)
        ((NumberFormatTextBox)d).ChangeReplacements(newValue);
    }

    private void ChangeReplacements(IReplacements newReplacements)
    {
      var hadReplacements = replacements != null;
      replacements = newReplacements;

      if (!textChangedProcessing)
      {
        // The first non-null set builds the inlines, because earlier rebuilds were skipped while
        // there were no replacements. After that, only the shown values of existing placeholders
        // are updated, and the text structure stays as it is.
        if (!hadReplacements)
          GenerateParagraphInlines(Text);
        foreach (var item in replacementItems)
        {
          if (replacements.TryFindReplace(item.Key, out var newValue))
            item.Value.Text = newValue;
        }
      }
    }

    private void GenerateParagraphInlines(string newRawText)
    {
      // Skipped during write-back so the document being typed into is not replaced under the
      // caret. It also waits until both the template and the replacements are available.
      if (!textChangedProcessing && replacements != null && richTextBox != null)
      {
        paragraph.Inlines.Clear();
        replacementItems.Clear();

        // Each name is regex-escaped and wrapped in a capturing group, giving a pattern like
        // (a)|(b). Because the groups capture, Regex.Split keeps the matched names in its output:
        // with the name %1, Level %1. splits into Level, %1 and a period.
        var replacementsList = replacements.ReplaceNames.Select(name => $"({Regex.Escape(name)})");
        var pattern = string.Join("|", replacementsList);

        if (!string.IsNullOrEmpty(newRawText))
        {
          var matches = Regex.Split(newRawText, pattern);
          foreach (var taggitText in matches)
          {
            // Split gives empty strings at the ends and between adjacent matches, and these are
            // dropped.
            if (!string.IsNullOrEmpty(taggitText))
            {
              if (replacements.TryFindReplace(taggitText, out var text))
              {
                // The placeholder is created at the caret, and the caret is moved past it before
                // it is added to the paragraph.
                var replacementInline = new ReplacementInline(taggitText, text, ReplacementsBackground, richTextBox.CaretPosition);
                richTextBox.CaretPosition = replacementInline.ElementEnd;
                paragraph.Inlines.Add(replacementInline);
                replacementItems[taggitText] = replacementInline;
              }
              else
              {
                var actualText = new Run() { Text = taggitText };
                paragraph.Inlines.Add(actualText);
              }
            }
          }
        }
      }
    }

    private void NumberFormatRichTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
    {
      enableTextChangeProcessing = false;
    }

    private void NumberFormatRichTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      enableTextChangeProcessing = true;
    }
  }
}
