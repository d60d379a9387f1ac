// Replaces Fluent.SplitButton of the Fluent.Ribbon library, which no package registry here
// serves.
using System.Windows;
using System.Windows.Input;

namespace Fluent
{
    /// <summary>
    /// A drop-down button in two parts: pressing its arrow (the template part PART_Arrow) opens
    /// the drop-down, pressing the rest raises Click and runs its Command.
    /// </summary>
    public class SplitButton : DropDownButton, ICommandSource
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            nameof(Command), typeof(ICommand), typeof(SplitButton), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            nameof(CommandParameter), typeof(object), typeof(SplitButton), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register(
            nameof(CommandTarget), typeof(IInputElement), typeof(SplitButton), new PropertyMetadata(null));

        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            nameof(Click), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SplitButton));

        static SplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
        }

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        protected override void OnButtonPressed(DependencyObject pressed)
        {
            if (IsOnArrow(pressed))
            {
                base.OnButtonPressed(pressed);
                return;
            }

            IsDropDownOpen = false;
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            ExecuteCommand();
        }

        private bool IsOnArrow(DependencyObject element)
        {
            var arrow = GetTemplateChild("PART_Arrow");
            for (DependencyObject current = element; current != null && current != this; current = System.Windows.Media.VisualTreeHelper.GetParent(current))
            {
                if (current == arrow)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// In this stub, CanExecute is asked only when the body is pressed, so the button stays
        /// enabled while the command cannot run, and pressing it then does nothing. Fluent.Ribbon's
        /// SplitButton instead follows the command's CanExecuteChanged and greys itself out.
        /// </summary>
        private void ExecuteCommand()
        {
            ICommand command = Command;
            if (command is RoutedCommand routed)
            {
                IInputElement target = CommandTarget ?? this;
                if (routed.CanExecute(CommandParameter, target))
                {
                    routed.Execute(CommandParameter, target);
                }
            }
            else if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }
        }
    }
}
