/*
 * A palette entry that carries, besides the shown color, the EditColor the document stores: an RGB
 * value or a theme color with tint and shade. Theme entries can recompute their shown color from a
 * document theme, and equality compares the EditColor.
 */
using QuareFen.Wpf.Controls;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using quarefen.wordbe;
using OfficeSuite.Localization;

namespace WordApp.DocProperties
{
    public class WordColorItem : ColorItem
    {
        public static WordColorItem NoColor { get; } = new WordColorItem(ColorPropertyViewModel.NoColor, LocalizersRegistry.Localize("NoColor"));
        public static WordColorItem AutomaticColor { get; } = new WordColorItem(ColorPropertyViewModel.AutomaticColor, LocalizersRegistry.Localize("Generic_NoColorsAutomatic"));

        public EditColor ThemeColor { get; protected set; }

        /// <summary>
        /// Rebuilds from the color alone, so the entry gets an RGB EditColor, or the default one
        /// for the sentinel colors, and no theme link.
        /// </summary>
        public WordColorItem(ColorItem colorItem) : this(colorItem.Color, colorItem.ToolTipString)
        {
        }

        public WordColorItem(Color color, string toolTipString = null) : base(color, toolTipString)
        {
            // The automatic and no-color sentinels get a default EditColor instead of an RGB
            // value.
            if (color == ColorPropertyViewModel.AutomaticColor || color == ColorPropertyViewModel.NoColor)
            {
                ThemeColor = new EditColor();
                return;
            }

            int wbeColor = ColorPropertyViewModel.ColorToInt(color);
            ThemeColor = new EditColor(wbeColor);
        }

        public WordColorItem(EditColor editColor, Color color, string toolTipString = null) : base(color, toolTipString)
        {
            ThemeColor = editColor;
        }

        public override bool Equals(object other)
        {
            if (other is WordColorItem otherWordColorItem)
            {
                return ThemeColor.Equals(otherWordColorItem.ThemeColor);
            }

            // Against a plain ColorItem, the result is equal only when base equality holds and
            // this entry is RGB.
            return base.Equals(other) && ThemeColor.getType() == EditColor.ColorType.RGB;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() + ThemeColor.GetHashCode();
        }

        public void UpdateColorFromTheme(WBEDocumentTheme theme)
        {
            // RGB entries and a null theme leave Color unchanged.
            if (theme != null && ThemeColor.getType() == EditColor.ColorType.Theme)
            {
                Color = ColorPropertyViewModel.ColorFromInt((uint)theme.getThemeRGBColor(ThemeColor.getColorName(), ThemeColor.getShade(), ThemeColor.getTint()));
            }
        }
    }
}
