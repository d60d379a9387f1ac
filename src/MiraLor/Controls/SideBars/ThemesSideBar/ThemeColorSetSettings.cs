using System;
using System.Collections.Generic;

namespace MiraLor.Controls.SideBars.ThemesSideBar
{
    /// <summary>
    /// A colour set the user saved from the themes sidebar: its name and the theme colours as
    /// 0xAARRGGBB values, in the order of the theme colour slots.
    /// </summary>
    [Serializable]
    public class ThemeColorSetSettings
    {
        public string Name { get; set; }

        public List<uint> Colors { get; set; } = new List<uint>();
    }
}
