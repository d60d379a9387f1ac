/*
 * Converts tab-stop alignment and leader values between the ruler control's enums and the document
 * library's enums. It uses four static lookup tables, one for each direction. Each Transform
 * overload picks its table by parameter type and indexes it, so a value missing from that table
 * throws KeyNotFoundException. Start and End map to JC_LEFT and JC_RIGHT, Dash maps to HYPHEN and
 * Underline maps to UNDERSCORE.
 */
using quarefen.wordbe;
using OfficeSuite.Wpf.Controls.Rulers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WordApp
{
    public class WordUiToLibEnumMapper
    {
        // Transformed values with same name but types from different dlls
        public TabAlignment Transform(TabElementAlignment a) => LibToUiAlignment[a];

        // Transformed values with same name but types from different dlls
        public TabElementAlignment Transform(TabAlignment a) => UiToLibAlignment[a];

        // Transformed values with same name but types from different dlls
        public TabLeader Transform(TabElementLeader l) => LibToUiLeader[l];

        // Transformed values with same name but types from different dlls
        public TabElementLeader Transform(TabLeader l) => UiToLibLeader[l];

        /// <summary>
        /// Each pair of tables is kept as exact inverses, so a new enum member needs an entry in
        /// both directions to round-trip.
        /// </summary>
        public static Dictionary<TabAlignment, TabElementAlignment> UiToLibAlignment { get; } = new Dictionary<TabAlignment, TabElementAlignment>
        {
            { TabAlignment.Start, TabElementAlignment.JC_LEFT },
            { TabAlignment.Center, TabElementAlignment.JC_CENTER },
            { TabAlignment.End, TabElementAlignment.JC_RIGHT },
            { TabAlignment.Decimal, TabElementAlignment.JC_DECIMAL },
            { TabAlignment.Bar, TabElementAlignment.JC_BAR }
        };

        public static Dictionary<TabElementAlignment, TabAlignment> LibToUiAlignment { get; } = new Dictionary<TabElementAlignment, TabAlignment>
        {
            { TabElementAlignment.JC_LEFT, TabAlignment.Start },
            { TabElementAlignment.JC_CENTER, TabAlignment.Center },
            { TabElementAlignment.JC_RIGHT, TabAlignment.End },
            { TabElementAlignment.JC_DECIMAL, TabAlignment.Decimal },
            { TabElementAlignment.JC_BAR, TabAlignment.Bar },
        };

        /// <summary>
        /// NotSet has its own entry, so an unset leader round-trips as NOT_SET instead of becoming
        /// NONE.
        /// </summary>
        public static Dictionary<TabLeader, TabElementLeader> UiToLibLeader { get; } = new Dictionary<TabLeader, TabElementLeader>
        {
            { TabLeader.NotSet, TabElementLeader.NOT_SET },
            { TabLeader.None, TabElementLeader.NONE },
            { TabLeader.Dot, TabElementLeader.DOT },
            { TabLeader.Dash, TabElementLeader.HYPHEN },
            { TabLeader.Underline, TabElementLeader.UNDERSCORE },
            { TabLeader.Heavy, TabElementLeader.HEAVY },
            { TabLeader.Middledot, TabElementLeader.MIDDLEDOT }
        };

        public static Dictionary<TabElementLeader, TabLeader> LibToUiLeader { get; } = new Dictionary<TabElementLeader, TabLeader>
        {
            { TabElementLeader.NOT_SET, TabLeader.NotSet },
            { TabElementLeader.NONE, TabLeader.None },
            { TabElementLeader.DOT, TabLeader.Dot },
            { TabElementLeader.HYPHEN, TabLeader.Dash },
            { TabElementLeader.UNDERSCORE, TabLeader.Underline },
            { TabElementLeader.HEAVY, TabLeader.Heavy },
            { TabElementLeader.MIDDLEDOT, TabLeader.Middledot},
        };
    }
}
