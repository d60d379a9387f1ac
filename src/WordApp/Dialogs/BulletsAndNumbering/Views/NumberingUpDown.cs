/*
 * Up-down input for a numbering value. Its templated TextBox runs the bound IncreaseCommand or
 * DecreaseCommand, with its parameter, when the Up or Down arrow key is pressed. NumberingText,
 * the commands and their parameters are dependency properties, so they can be bound from XAML; the
 * control itself only handles the keys.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WordApp.Dialogs.BulletsAndNumbering.Views
{
  [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
  public class NumberingUpDown : UserControl
  {
    public static readonly DependencyProperty NumberingTextProperty = DependencyProperty.Register(
     nameof(NumberingText),
     typeof(string),
     typeof(NumberingUpDown));

    public static readonly DependencyProperty IncreaseCommandProperty = DependencyProperty.Register(
      nameof(IncreaseCommand),
      typeof(ICommand),
      typeof(NumberingUpDown));

    public static readonly DependencyProperty DecreaseCommandProperty = DependencyProperty.Register(
     nameof(DecreaseCommand),
     typeof(ICommand),
     typeof(NumberingUpDown));

    public static readonly DependencyProperty DecreaseCommandParameterProperty = DependencyProperty.Register(
      nameof(DecreaseCommandParameter),
      typeof(object),
      typeof(NumberingUpDown));

    public static readonly DependencyProperty IncreaseCommandParameterProperty = DependencyProperty.Register(
     nameof(IncreaseCommandParameter),
     typeof(object),
     typeof(NumberingUpDown));

    private TextBox textBox;

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      textBox = GetTemplateChild("PART_TextBox") as TextBox;

      // A template without PART_TextBox is tolerated, and the arrow keys are then simply not
      // handled.
      if (textBox != null)
      {
        textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
      }
    }

    public ICommand DecreaseCommand
    {
      get { return (ICommand)GetValue(DecreaseCommandProperty); }
      set { SetValue(DecreaseCommandProperty, value); }
    }

    public object DecreaseCommandParameter
    {
      get { return GetValue(DecreaseCommandParameterProperty); }
      set { SetValue(DecreaseCommandParameterProperty, value); }
    }

    public ICommand IncreaseCommand
    {
      get { return (ICommand)GetValue(IncreaseCommandProperty); }
      set { SetValue(IncreaseCommandProperty, value); }
    }

    public object IncreaseCommandParameter
    {
      get { return GetValue(IncreaseCommandParameterProperty); }
      set { SetValue(IncreaseCommandParameterProperty, value); }
    }

    public string NumberingText
    {
      get { return (string)GetValue(NumberingTextProperty); }
      set { SetValue(NumberingTextProperty, value); }
    }

    private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Up)
      {
        // Marked handled before the command runs, so the TextBox does not also process the arrow
        // key.
        e.Handled = true;
        ExecuteCommand(IncreaseCommand, IncreaseCommandParameter);
      }
      else if (e.Key == Key.Down)
      {
        e.Handled = true;
        ExecuteCommand(DecreaseCommand, DecreaseCommandParameter);
      }
    }

    private void ExecuteCommand(ICommand command, object commandParameter)
    {
      // Runs the command only if CanExecute allows it for the given parameter. A command must be
      // bound before its key is pressed, because it is called directly.
      if (command.CanExecute(commandParameter))
        command.Execute(commandParameter);
    }
  }
}
