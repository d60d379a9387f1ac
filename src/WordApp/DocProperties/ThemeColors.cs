/*
 * Builds palette entries for theme colors. For a theme color name and a step, it picks a
 * tint/shade pair from a per-color table, asks the document theme for the resulting web color, and
 * wraps that with an EditColor and a localized tooltip. Step 0 in every table is the plain theme
 * color with neither tint nor shade. Steps 1 to 5 lighten or darken it.
 */
using quarefen.wordbe;
using System;
using String = System.String;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using OfficeSuite.Localization;

namespace WordApp.DocProperties
{
    public class ThemeColors
    {
        /// <summary>
        /// Holds the tint or shade value passed to the theme and the percent shown in the tooltip.
        /// An unused side is EditColor.NOT_SET_TINT_SHADE with percent 0.
        /// </summary>
        public struct TintShade
        {
            public TintShade(int tint1, int tintPercent1, int shade1, int shadePercent1)
            {
                this.tint = tint1;
                this.shade = shade1;
                this.tintPercent = tintPercent1;
                this.shadePercent = shadePercent1;
            }

            public int tint;
            public int tintPercent;
            public int shade;
            public int shadePercent;
        };

        public static string[] ThemeColorNames = new string[]
        {
            "lt1",
            "dk1",
            "lt2",
            "dk2",
            "accent1",
            "accent2",
            "accent3",
            "accent4",
            "accent5",
            "accent6",
        };

        /// <summary>
        /// ThemeColorNames plus hlink and folHlink, twelve names in all.
        /// </summary>
        public static string[] FullThemeColorNames = new string[]
        {
            "lt1",
            "dk1",
            "lt2",
            "dk2",
            "accent1",
            "accent2",
            "accent3",
            "accent4",
            "accent5",
            "accent6",
            "hlink",
            "folHlink",
        };

        /// <summary>
        /// The light colors only darken: each row after the first sets a shade and leaves tint
        /// unset.
        /// </summary>
        private static TintShade[] lt1 = new TintShade[]
        {
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 242, 5),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 217, 15),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 191, 25),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 166, 35),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 128, 50),
        };

        private static TintShade[] lt2 = new TintShade[]
        {
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 230, 5),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 191, 25),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 128, 50),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 64, 75),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 26, 90),
        };

        /// <summary>
        /// dk1 only lightens, with tint percents falling from 50 to 5 over steps 1 to 5.
        /// </summary>
        private static TintShade[] dk1 = new TintShade[]
        {
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(128, 50, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(166, 35, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(191, 25, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(217, 15, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(242, 5, EditColor.NOT_SET_TINT_SHADE, 0),
        };

        /// <summary>
        /// Shared by dk2, the accents and any other name: three tints (80, 60 and 40 percent), then
        /// two shades (25 and 50 percent).
        /// </summary>
        private static TintShade[] accent = new TintShade[]
        {
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(51, 80, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(102, 60, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(153, 40, EditColor.NOT_SET_TINT_SHADE, 0),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 191, 25),
            new TintShade(EditColor.NOT_SET_TINT_SHADE, 0, 128, 50),
        };

        public static WordColorItem GetThemeColor(WBEDocumentTheme theme, string name, int step = 0)
        {
            // Without a theme, the entry is transparent with a default EditColor and no tooltip.
            if (null == theme)
            {
                return new WordColorItem(new EditColor(), Colors.Transparent);
            }

            TintShade tintShade = GetTintShadeForThemeColor(name, step);
            // The order here is shade before tint, but the EditColor constructor takes tint before
            // shade.
            string webColor = theme.getThemeWebColor(name, tintShade.shade, tintShade.tint);
            var editColor = new EditColor(name, tintShade.tint, tintShade.shade);
            string toolTip = GetColorTooltip(name, tintShade);

            return new WordColorItem(
                editColor,
                (Color)ColorConverter.ConvertFromString(webColor),
                toolTip);
        }

        private static string GetColorTooltip(string name, TintShade tint)
        {
            string key = "ThemeColor_" + name;
            string suffix = string.Empty;
            int amount = 0;
            // Tint is checked second, so it would win if both percents were set; no table row sets
            // both.
            if (tint.shadePercent > 0)
            {
                suffix = "_dk";
                amount = tint.shadePercent;
            }

            if (tint.tintPercent > 0)
            {
                suffix = "_lt";
                amount = tint.tintPercent;
            }

            string toolTip = string.Empty;
            // Any exception from localizing or formatting is swallowed, and the tooltip stays
            // empty.
            try
            {
                // All accents share one resource key and pass their last character as the number.
                // Example: accent3 at step 2 has tint 60 percent, giving key ThemeColor_Accent_lt
                // with arguments "3" and 60.
                if (name.StartsWith("accent", StringComparison.InvariantCultureIgnoreCase))
                {
                    key = "ThemeColor_Accent";
                    key += suffix;

                    string num = name.Substring(name.Length - 1, 1);
                    if (amount > 0)
                    {
                        toolTip = String.Format(LocalizersRegistry.Localize(key), num, amount);
                    }
                    else
                    {
                        toolTip = String.Format(LocalizersRegistry.Localize(key), num);
                    }
                }
                else
                {
                    // Example: lt1 at step 3 has shade 25 percent, giving key ThemeColor_lt1_dk
                    // formatted with 25. At step 0 the key is ThemeColor_lt1, used unformatted.
                    key += suffix;
                    if (amount > 0)
                    {
                        toolTip = String.Format(LocalizersRegistry.Localize(key), amount);
                    }
                    else
                    {
                        toolTip = LocalizersRegistry.Localize(key);
                    }
                }

            }
            catch (Exception)
            {
            }

            return toolTip;
        }

        /// <summary>
        /// The shade parameter is the step index, 0 to 5. Each table has six rows, so any other
        /// value throws IndexOutOfRangeException. dk2 is matched by prefix and lt1, dk1 and lt2
        /// exactly; unknown names such as hlink fall back to accent.
        /// </summary>
        private static TintShade GetTintShadeForThemeColor(string name, int shade)
        {
            if (name.StartsWith("dk2") || name.StartsWith("accent"))
            {
                return accent[shade];
            }
            else if (name == "lt1")
            {
                return lt1[shade];
            }
            else if (name == "dk1")
            {
                return dk1[shade];
            }
            else if (name == "lt2")
            {
                return lt2[shade];
            }

            return accent[shade];

        }
    }
}
