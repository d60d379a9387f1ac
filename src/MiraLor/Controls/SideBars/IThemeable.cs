using System.Collections.Generic;
using System.Threading.Tasks;
using MiraLor.ViewModels;

namespace MiraLor.Controls.SideBars
{
    /// <summary>
    /// A document whose theme the themes sidebar can show and change.
    /// </summary>
    public interface IThemeable
    {
        /// <summary>
        /// False while the document cannot be edited; the sidebar then only shows the themes.
        /// </summary>
        bool IsEditEnabled { get; }

        /// <summary>
        /// Reads a theme file (.thmx); null when it holds no theme.
        /// </summary>
        Task<ThemeInfoViewModelBase> CreateThemeAsync(string themePath);

        /// <summary>
        /// Applies the theme stored in the file to the document.
        /// </summary>
        Task ApplyThemeAsync(string filePath);

        ThemeInfoViewModelBase GetCurrentThemeFromDocument();

        IEnumerable<ThemeInfoViewModelBase> GetThemesFromDocument();

        /// <summary>
        /// The document's theme changed (applied, undone or redone).
        /// </summary>
        event UndoRedoEventHandler DocumentThemeChanged;

        /// <summary>
        /// The theme selected in the document changed.
        /// </summary>
        event UndoRedoEventHandler DocumentThemeSelectionChanged;
    }
}
