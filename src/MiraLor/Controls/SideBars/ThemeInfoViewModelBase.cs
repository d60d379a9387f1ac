using System.Collections.Generic;
using MiraLor.Controls.SideBars.ThemesSideBar;
using Prism.Mvvm;

namespace MiraLor.Controls.SideBars
{
    /// <summary>
    /// One theme as the themes sidebar lists it: its name, the file it comes from, its colour list
    /// (the theme colour slots in order), the names of its colour and font schemes and its fonts.
    /// A subclass loads the preview and sets <see cref="IsLoaded"/> once it is ready.
    /// </summary>
    public abstract class ThemeInfoViewModelBase : BindableBase
    {
        private bool _isLoaded;

        protected ThemeInfoViewModelBase(string name, string path, List<uint> colors, string colorSchemeName, string fontSchemeName, FontScripts fonts)
        {
            Name = name;
            Path = path;
            Colors = colors ?? new List<uint>();
            ColorSchemeName = colorSchemeName;
            FontSchemeName = fontSchemeName;
            Fonts = fonts;
        }

        public string Name { get; }

        /// <summary>
        /// The theme file; null or empty for the document's own theme.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// The theme colours as 0xRRGGBB values, in the order of the theme colour slots.
        /// </summary>
        public IList<uint> Colors { get; }

        public string ColorSchemeName { get; }

        public string FontSchemeName { get; }

        public FontScripts Fonts { get; }

        /// <summary>
        /// True once the preview has been loaded.
        /// </summary>
        public bool IsLoaded
        {
            get { return _isLoaded; }
            protected set { SetProperty(ref _isLoaded, value); }
        }
    }
}
