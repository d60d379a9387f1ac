using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace MiraLor
{
    /// <summary>
    /// One place through which delegate commands and routed commands are executed and announced:
    /// PreviewCommandExecute is raised before any of them runs, so that a pending mode (a mouse
    /// drag, a format painter ...) can end first.
    /// </summary>
    public static class DelegateAndRoutedCommandsManager
    {
        private static readonly List<WeakReference> _windows = new List<WeakReference>();

        /// <summary>
        /// Raised before a command runs; the sender is the command.
        /// </summary>
        public static event EventHandler PreviewCommandExecute;

        /// <summary>
        /// Announces that the given command is about to run.
        /// </summary>
        public static void FirePreviewCommandExecute(object command)
        {
            PreviewCommandExecute?.Invoke(command, EventArgs.Empty);
        }

        /// <summary>
        /// Announces every routed command executed inside the window before its handler runs.
        /// A window is registered once, however often this is called.
        /// </summary>
        public static void RegisterWindow(Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            _windows.RemoveAll(w => !w.IsAlive);
            foreach (var registered in _windows)
            {
                if (ReferenceEquals(registered.Target, window))
                {
                    return;
                }
            }

            _windows.Add(new WeakReference(window));
            CommandManager.AddPreviewExecutedHandler(window, OnPreviewExecuted);
        }

        /// <summary>
        /// Executes the command with the parameter when it can execute. A routed command is sent
        /// to the element with keyboard focus, or to the active registered window when nothing has
        /// focus; any other command is announced and executed directly. Returns whether it ran.
        /// </summary>
        public static bool CallExecute(ICommand command, object parameter)
        {
            if (command == null)
            {
                return false;
            }

            if (command is RoutedCommand routed)
            {
                IInputElement target = Keyboard.FocusedElement ?? ActiveWindow();
                if (target == null || !routed.CanExecute(parameter, target))
                {
                    return false;
                }

                routed.Execute(parameter, target);
                return true;
            }

            if (!command.CanExecute(parameter))
            {
                return false;
            }

            // A MiraLor.DelegateCommand announces itself; other commands are announced here.
            if (!(command is DelegateCommand))
            {
                FirePreviewCommandExecute(command);
            }

            command.Execute(parameter);
            return true;
        }

        private static void OnPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            FirePreviewCommandExecute(e.Command);
        }

        private static Window ActiveWindow()
        {
            Window first = null;
            foreach (var registered in _windows)
            {
                if (registered.Target is Window window)
                {
                    if (window.IsActive)
                    {
                        return window;
                    }

                    first = first ?? window;
                }
            }

            return first;
        }
    }
}
