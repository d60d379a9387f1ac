using System.Collections.Generic;
using quarefen.wordbe;

namespace WordApp
{
    /// <summary>
    /// The button shown under a correction that the document made as the user typed (a
    /// capital, a link, a list started automatically ...): its place in the whole view and the
    /// commands of its menu (undo or redo the correction, stop making it, the proofing options).
    /// A formatting indicator stands for an automatic list and is drawn at the start of the
    /// paragraph.
    /// </summary>
    public class AutoCorrectIndicatorViewModel : RectViewModel
    {
        public AutoCorrectIndicatorViewModel(AppliedCorrection correction, bool formattingIndicator, IList<MenuItemViewModel> menuItems)
        {
            Correction = correction;
            FormattingIndicator = formattingIndicator;
            MenuItems = menuItems;
        }

        /// <summary>The correction, the parameter of the menu's commands.</summary>
        public AppliedCorrection Correction { get; }

        /// <summary>True for an automatic list, false for a corrected word.</summary>
        public bool FormattingIndicator { get; }

        public IList<MenuItemViewModel> MenuItems { get; }
    }
}
