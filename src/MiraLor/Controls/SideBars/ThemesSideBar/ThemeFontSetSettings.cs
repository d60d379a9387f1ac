using System;

namespace MiraLor.Controls.SideBars.ThemesSideBar
{
    /// <summary>
    /// A font set the user saved from the themes sidebar: its name and the headings (major) and body
    /// (minor) fonts for the Latin, East Asian and complex scripts.
    /// </summary>
    [Serializable]
    public class ThemeFontSetSettings
    {
        public string Name { get; set; }

        public string LatinMajorFont { get; set; }

        public string LatinMinorFont { get; set; }

        public string EastAsianMajorFont { get; set; }

        public string EastAsianMinorFont { get; set; }

        public string ComplexMajorFont { get; set; }

        public string ComplexMinorFont { get; set; }
    }
}
