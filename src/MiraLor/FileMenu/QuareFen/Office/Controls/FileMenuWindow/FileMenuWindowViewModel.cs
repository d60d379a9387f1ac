using System;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// The file menu window: its pages, the page shown and the back command that closes it.
    /// </summary>
    public class FileMenuWindowViewModel
    {
        public FileMenuWindowViewModel(IFileMenuItemsFactory fileMenuItemsFactory, bool showBackButton)
        {
            FileMenuItemsFactory = fileMenuItemsFactory;
            ShowBackButton = showBackButton;
        }

        public event EventHandler CloseRequested;

        public IFileMenuItemsFactory FileMenuItemsFactory { get; }

        public bool ShowBackButton { get; }
    }
}
