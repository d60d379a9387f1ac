using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace MiraLor
{
    /// <summary>
    /// An editable combo box of the fonts installed on the system, sorted by name. The chosen or
    /// typed font name is its Text.
    /// </summary>
    public class RadRibbonFontComboBox : ComboBox
    {
        public RadRibbonFontComboBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = true;
            ItemsSource = Fonts.SystemFontFamilies
                .Select(family => family.Source)
                .Distinct()
                .OrderBy(name => name)
                .ToList();
        }
    }
}
