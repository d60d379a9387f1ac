using System.Windows.Input;

namespace MiraLor.Controls.FileMenuWindow.Settings.ViewModels
{
    /// <summary>
    /// A settings entry that runs an action when clicked, shown with a title and an icon.
    /// </summary>
    public abstract class ActionItemViewModel : SettingsViewModelBase
    {
        protected ActionItemViewModel(string title, string iconName)
        {
            Title = title;
            IconName = iconName;
        }

        public string Title { get; }

        /// <summary>
        /// Name of the entry's icon (without folder or extension).
        /// </summary>
        public string IconName { get; }

        public abstract ICommand ActionCommand { get; set; }
    }
}
