/*
 * Connects the document's theme features to the themes side bar. It reads theme info from a file
 * or from the open document, wraps that info in ThemeInfoViewModel, applies theme files through
 * the editor commands, and forwards the document's theme-change event. It subscribes at
 * construction and removes both handlers when the document closes. ThemeInfoViewModel copies
 * names, colors and font scripts from a ThemeInfo, and loads its background thumbnail from the
 * theme archive on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using QuareFen.Logging;
using MiraLor.Controls.SideBars;
using ThemesSideBar = MiraLor.Controls.SideBars.ThemesSideBar;
using MiraLor.ViewModels;
using quarefen.wordbe;

namespace WordApp
{
    public class ThemesViewModel: IThemeable
    {
        private WordDocumentViewModel _wordDocumentVM;
        
        public ThemesViewModel(WordDocumentViewModel wordVM)
        {
            _wordDocumentVM = wordVM;
            _wordDocumentVM.ChangeEvents.ThemeChanged += UpdateCurrentTheme;
            _wordDocumentVM.DocumentClosed += UnsubscribeFromEvents;
        }

        private void UnsubscribeFromEvents()
        {
            _wordDocumentVM.ChangeEvents.ThemeChanged -= UpdateCurrentTheme;
            _wordDocumentVM.DocumentClosed -= UnsubscribeFromEvents;
        }

        #region IThemeable

        public bool IsEditEnabled => _wordDocumentVM.EditFunctionsEnabled;

        /// <summary>
        /// Runs synchronously: the task is already complete, and its result is null when the file
        /// yields an empty ThemeInfo.
        /// </summary>
        public Task<ThemeInfoViewModelBase> CreateThemeAsync(string themePath)
        {
            return Task.FromResult(GetTheme(themePath));
        }

        private ThemeInfoViewModelBase GetTheme(string themePath)
        {
            // The ThemeInfo is disposed on leaving the block, so the view model must take what it
            // needs during construction.
            using (ThemeInfo info = _wordDocumentVM.MainWordDocument.getThemeInfoFromFile(themePath))
            {
                if (!info._empty)
                    return new ThemeInfoViewModel(info);
            }

            return null;
        }

        public async Task ApplyThemeAsync(string filePath)
        {
            await _wordDocumentVM.ActiveViewModel.DocumentEditorCommands.LoadCustomTheme(filePath);
        }

        public ThemeInfoViewModelBase GetCurrentThemeFromDocument()
        {
            using (ThemeInfo info = _wordDocumentVM.MainWordDocument.getCurrentThemeInfo())
                return new ThemeInfoViewModel(info);
        }

        public event UndoRedoEventHandler DocumentThemeChanged;
        /// <summary>
        /// Handlers added here are discarded, so this event never fires.
        /// </summary>
        public event UndoRedoEventHandler DocumentThemeSelectionChanged
        {
            add { }
            remove { }
        }

        private void UpdateCurrentTheme()
        {
            DocumentThemeChanged?.Invoke();
        }

        /// <summary>
        /// The document supplies only its current theme.
        /// </summary>
        public IEnumerable<ThemeInfoViewModelBase> GetThemesFromDocument()
        {
            return new[] { GetCurrentThemeFromDocument() };
        }
        #endregion
    }

    public class ThemeInfoViewModel : ThemeInfoViewModelBase
    {
        private List<uint> _accentColors;
        private BitmapImage _themeBackground;

        public ThemeInfoViewModel(ThemeInfo info)
            : base(info._name, info._path, new List<uint>(info._colors), info._colorSchemeName, info._fontSchemeName, new ThemesSideBar.FontScripts(
                new ThemesSideBar.FontScript(info._majorLatinFont, info._minorLatinFont),
                new ThemesSideBar.FontScript(info._majorEastAsiaFont, info._minorEastAsiaFont),
                new ThemesSideBar.FontScript(info._majorComplexFont, info._minorComplexFont)
                ))
        {
            // LoadBackground reads info._path before its first await, so the path is taken while
            // info is still undisposed.
            SetColors();
            LoadBackground(info);
        }

        private void SetColors()
        {
            // Entries 4 through 9 of Colors become the accent colors, so Colors needs at least ten
            // entries.
            _accentColors = Colors.ToList().GetRange(4, 6);
            RaisePropertyChanged("AccentColors");
            RaisePropertyChanged("TextColor");
        }

        private async void LoadBackground(ThemeInfo info)
        {
            string zipPath = info._path;
            // A blank path skips loading, and this method then does not set IsLoaded.
            if (string.IsNullOrWhiteSpace(zipPath))
                return;

            // Runs on a pool thread; a failed load yields null, yet IsLoaded still becomes true.
            ThemeBackground = await Task<BitmapImage>.Run(() => LoadBackgroundImage(zipPath));

            IsLoaded = true;
        }

        private BitmapImage LoadBackgroundImage(string zipPath)
        {
            try
            {
                // When the thumbnail entry is missing, GetEntry returns null, Open throws, and the
                // catch below logs the failure and returns null.
                using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                using (Stream entryStream = archive.GetEntry("docProps/thumbnail.jpeg").Open())
                {
                    // Copied into memory so the image no longer depends on the archive stream once
                    // the using blocks close it.
                    MemoryStream memoryStream = new MemoryStream();
                    entryStream.CopyTo(memoryStream);
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    var image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad decodes the image during EndInit, so it is complete before this
                    // method returns.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = memoryStream;
                    image.EndInit();
                    // Frozen so that the image, built on a worker thread, can be used by the UI
                    // thread.
                    image.Freeze();

                    return image;
                }
            }
            catch (Exception e)
            {
                Log.WriteRelease("Themes", "Failed to load background for {0}", zipPath);
                Log.WriteRelease("Themes", e.ToString());
            }

            return null;
        }

        public List<uint> AccentColors => _accentColors;

        public uint TextColor => Colors[2];

        public BitmapImage ThemeBackground
        {
            get
            {
                return _themeBackground;
            }
            private set
            {
                if (_themeBackground != value)
                {
                    _themeBackground = value;
                    RaisePropertyChanged("ThemeBackground");
                }
            }
        }
    }
}
