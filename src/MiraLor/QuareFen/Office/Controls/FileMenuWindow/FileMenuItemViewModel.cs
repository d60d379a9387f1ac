using MiraLor;
using OfficeSuite.Settings;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// One entry of the file menu's list: a page shown beside the list, or an action that runs
    /// at once and closes the menu.
    /// </summary>
    public abstract class FileMenuItemViewModel : ViewModelBase
    {
        private bool _isSelected;

        protected FileMenuItemViewModel(string name, string titleKey)
        {
            Name = name;
            TitleKey = titleKey;
        }

        /// <summary>
        /// The name by which the menu is asked to show this entry ("Open", "Print" ...).
        /// </summary>
        public string Name { get; }

        public string TitleKey { get; }

        public string Title => OfficeSuite.Localization.LocalizersRegistry.Localize(TitleKey);

        /// <summary>
        /// The window the entry belongs to; set when the window takes the entry.
        /// </summary>
        public FileMenuWindowViewModel FileMenuWindow { get; internal set; }

        /// <summary>
        /// Whether the entry runs at once instead of showing a page.
        /// </summary>
        public virtual bool IsAction => false;

        public virtual bool IsEnabled => true;

        public bool IsSelected
        {
            get { return _isSelected; }
            internal set { SetProperty(ref _isSelected, value); }
        }

        /// <summary>
        /// Called when the page is shown; the parameters come from whoever asked for it.
        /// </summary>
        public virtual void OnActivated(IFileMenuItemParameters parameters)
        {
        }

        /// <summary>
        /// Called when another page is shown or the menu closes.
        /// </summary>
        public virtual void OnDeactivated()
        {
        }

        /// <summary>
        /// Runs an action entry.
        /// </summary>
        public virtual void Execute()
        {
        }

        /// <summary>
        /// Re-reads whether the entry can be used.
        /// </summary>
        public void RefreshIsEnabled()
        {
            NotifyPropertyChanged(nameof(IsEnabled));
        }
    }
}
