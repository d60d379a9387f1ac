using System.Collections.Generic;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// Makes the pages of a file menu window, in the order they are listed.
    /// </summary>
    public interface IFileMenuItemsFactory
    {
        IEnumerable<FileMenuItemViewModel> CreateFileMenuItems(FileMenuWindowViewModel fileMenuWindow);
    }
}
