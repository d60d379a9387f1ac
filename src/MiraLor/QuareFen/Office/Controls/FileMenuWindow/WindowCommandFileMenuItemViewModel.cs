using System.Windows;
using System.Windows.Input;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// A file menu entry that runs one of the main window's commands (Save, Save As ...) and
    /// closes the menu.
    /// </summary>
    public class WindowCommandFileMenuItemViewModel : FileMenuItemViewModel
    {
        private readonly RoutedCommand _command;
        private readonly object _parameter;

        public WindowCommandFileMenuItemViewModel(string name, string titleKey, RoutedCommand command, object parameter = null)
            : base(name, titleKey)
        {
            _command = command;
            _parameter = parameter;
        }

        public override bool IsAction => true;

        public override bool IsEnabled => _command.CanExecute(_parameter, Application.Current?.MainWindow);

        public override void Execute()
        {
            FileMenuWindow?.ExecuteWindowCommand(_command, _parameter);
        }
    }
}
