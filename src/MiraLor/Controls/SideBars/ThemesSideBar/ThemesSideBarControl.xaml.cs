/*
 * Keeps three lists for the sidebar: themes, colour sets and font sets. Whenever the bound
 * IThemeable is replaced or raises DocumentThemeChanged, Reload clears all three and refills them
 * in this order: the document's own themes, then each stored theme file that still exists, then
 * the sets saved in the settings. Each theme added also contributes its colour and font scheme,
 * unless a set of that name is already listed. Adding a theme file lists it and appends its path
 * to the JSON list kept in the settings. Clicking a set hands it to the command the host bound,
 * while themes are applied through the IThemeable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonServiceLocator;
using Microsoft.Win32;
using OfficeSuite.Settings;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.Serialization;

namespace MiraLor.Controls.SideBars.ThemesSideBar
{
    /// <summary>
    /// The content of the themes sidebar: the document's theme and the theme files the user added
    /// (a click applies one), and the colour and font sets of those themes plus the sets the user saved
    /// (a click applies one through <see cref="ApplyColorSetCommand"/> or <see cref="ApplyFontSetCommand"/>).
    /// The theme files added and the sets saved are kept in the <see cref="IThemeSettings"/>.
    /// </summary>
    public partial class ThemesSideBarControl : UserControl
    {
        /// <summary>
        /// Replacing the document moves the DocumentThemeChanged subscription from the old value to
        /// the new one, then reloads the lists.
        /// </summary>
        public static readonly DependencyProperty ThemeableProperty =
            DependencyProperty.Register("Themeable", typeof(IThemeable), typeof(ThemesSideBarControl),
            new PropertyMetadata(null, (d, e) => ((ThemesSideBarControl)d).OnThemeableChanged((IThemeable)e.OldValue)));

        public static readonly DependencyProperty ApplyColorSetCommandProperty =
            DependencyProperty.Register("ApplyColorSetCommand", typeof(ICommand), typeof(ThemesSideBarControl));

        public static readonly DependencyProperty ApplyFontSetCommandProperty =
            DependencyProperty.Register("ApplyFontSetCommand", typeof(ICommand), typeof(ThemesSideBarControl));

        /// <summary>
        /// Binds two-way by default, so a binding to it also receives the tab the user picks.
        /// </summary>
        public static readonly DependencyProperty SelectedTabIndexProperty =
            DependencyProperty.Register("SelectedTabIndex", typeof(int), typeof(ThemesSideBarControl),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ThemesSideBarControl()
        {
            InitializeComponent();
            // ApplyTheme repeats this check, because Execute can be invoked without asking
            // CanExecute first.
            ApplyThemeCommand = new DelegateCommand(ApplyTheme, parameter => parameter is ThemeInfoViewModelBase theme && CanApplyTheme(theme));
            // Adding a file needs only a document; its edit state is not checked.
            AddThemeCommand = new DelegateCommand(parameter => AddThemeFromFile(), parameter => Themeable != null);
        }

        /// <summary>
        /// The document whose theme is shown and changed.
        /// </summary>
        public IThemeable Themeable
        {
            get { return (IThemeable)GetValue(ThemeableProperty); }
            set { SetValue(ThemeableProperty, value); }
        }

        /// <summary>
        /// Applies a <see cref="ColorSetBase"/> to the document.
        /// </summary>
        public ICommand ApplyColorSetCommand
        {
            get { return (ICommand)GetValue(ApplyColorSetCommandProperty); }
            set { SetValue(ApplyColorSetCommandProperty, value); }
        }

        /// <summary>
        /// Applies a <see cref="FontSet"/> to the document.
        /// </summary>
        public ICommand ApplyFontSetCommand
        {
            get { return (ICommand)GetValue(ApplyFontSetCommandProperty); }
            set { SetValue(ApplyFontSetCommandProperty, value); }
        }

        /// <summary>
        /// The tab shown: 0 themes, 1 colours, 2 fonts.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        public ObservableCollection<ThemeInfoViewModelBase> Themes { get; } = new ObservableCollection<ThemeInfoViewModelBase>();

        public ObservableCollection<ColorSetBase> ColorSets { get; } = new ObservableCollection<ColorSetBase>();

        public ObservableCollection<FontSet> FontSets { get; } = new ObservableCollection<FontSet>();

        /// <summary>
        /// Applies the theme given as parameter (one that comes from a file).
        /// </summary>
        public ICommand ApplyThemeCommand { get; }

        /// <summary>
        /// Lets the user pick a theme file, lists it and keeps it for later sessions.
        /// </summary>
        public ICommand AddThemeCommand { get; }

        /// <summary>
        /// Null when no service locator is set up or none can supply the repository. Reads then
        /// find no stored themes or sets, and writes are skipped.
        /// </summary>
        private static ISettingsRepository SettingsRepository
        {
            get
            {
                try
                {
                    return ServiceLocator.IsLocationProviderSet ? ServiceLocator.Current.GetInstance<IApplicationSettingsRepository>() : null;
                }
                catch (ActivationException)
                {
                    return null;
                }
            }
        }

        private bool CanApplyTheme(ThemeInfoViewModelBase theme)
        {
            // Themes with no path are the document's own ones, so they are never offered for
            // applying. No theme is offered while the document is missing or not editable.
            return Themeable?.IsEditEnabled == true && !string.IsNullOrEmpty(theme.Path);
        }

        private async void ApplyTheme(object parameter)
        {
            if (parameter is ThemeInfoViewModelBase theme && CanApplyTheme(theme))
            {
                await Themeable.ApplyThemeAsync(theme.Path);
            }
        }

        private async void AddThemeFromFile()
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Office Theme (*.thmx)|*.thmx",
                CheckFileExists = true,
            };
            // Themeable is checked again after the dialog, since the bound document may have
            // changed or gone while the dialog was open.
            if (dialog.ShowDialog(Window.GetWindow(this)) != true || Themeable == null)
            {
                return;
            }

            ThemeInfoViewModelBase theme = await Themeable.CreateThemeAsync(dialog.FileName);
            // A file that holds no theme is dropped without listing or storing anything.
            if (theme == null)
            {
                return;
            }

            // A theme already listed under the same path, compared case-insensitively, is neither
            // listed again nor stored a second time.
            if (!Themes.Any(existing => string.Equals(existing.Path, theme.Path, StringComparison.OrdinalIgnoreCase)))
            {
                Themes.Add(theme);
                // Reads the stored list rather than the listed themes, so paths of files that are
                // currently missing stay stored.
                List<string> paths = ReadCustomThemePaths();
                paths.Add(dialog.FileName);
                // ReadCustomThemePaths reads this value back with System.Text.Json as a list of
                // strings, so the stored form must be a plain JSON array of strings.
                WriteThemeSettings(settings => settings.CustomThemes = ObjectSerializer.SerializeToJson(paths));
            }
        }

        private void OnThemeableChanged(IThemeable oldThemeable)
        {
            if (oldThemeable != null)
            {
                oldThemeable.DocumentThemeChanged -= Reload;
            }

            if (Themeable != null)
            {
                Themeable.DocumentThemeChanged += Reload;
            }

            // Also runs when the value becomes null, which leaves all three lists empty.
            Reload();
        }

        /// <summary>
        /// Lists the document's themes, the added theme files and the colour and font sets again.
        /// </summary>
        private async void Reload()
        {
            Themes.Clear();
            ColorSets.Clear();
            FontSets.Clear();
            // The document is captured because the awaits below let Themeable change. A theme
            // loaded for a document that has since been replaced is not added.
            IThemeable themeable = Themeable;
            if (themeable == null)
            {
                return;
            }

            foreach (ThemeInfoViewModelBase theme in themeable.GetThemesFromDocument().Where(theme => theme != null))
            {
                AddTheme(theme);
            }

            foreach (string path in ReadCustomThemePaths())
            {
                // Stored paths whose file is gone are skipped but stay in the settings.
                if (System.IO.File.Exists(path))
                {
                    ThemeInfoViewModelBase theme = await themeable.CreateThemeAsync(path);
                    if (theme != null && themeable == Themeable)
                    {
                        AddTheme(theme);
                    }
                }
            }

            // Saved sets are added after the themes' own schemes, without a name check.
            AddSavedSets();
        }

        private void AddTheme(ThemeInfoViewModelBase theme)
        {
            Themes.Add(theme);
            // A colour scheme is listed only when the theme has colours and no listed set has the
            // same name. For example, two themes that both use a scheme named X give one colour
            // set, taken from the first of them.
            if (theme.Colors.Count > 0 && !ColorSets.Any(set => set.ThemeSetName == theme.ColorSchemeName))
            {
                ColorSets.Add(new ColorSetBase(theme.ColorSchemeName, theme.Colors.Select(ColorFromRgb)));
            }

            // Font schemes are matched by name the same way; a theme whose Fonts is null adds no
            // font set.
            if (theme.Fonts != null && !FontSets.Any(set => set.Name == theme.FontSchemeName))
            {
                FontSets.Add(new FontSet(theme.FontSchemeName, theme.Fonts.LatinScript, theme.Fonts.EastAsianScript, theme.Fonts.ComplexScript));
            }
        }

        private void AddSavedSets()
        {
            IThemeSettings settings = ReadThemeSettings();
            if (settings == null)
            {
                return;
            }

            if (settings.SavedThemeColorSets != null)
            {
                // A stored value that deserializes to null counts as no sets.
                foreach (ThemeColorSetSettings set in ObjectSerializer.DeserializeFromBinary<List<ThemeColorSetSettings>>(settings.SavedThemeColorSets) ?? new List<ThemeColorSetSettings>())
                {
                    // Saved colours are 0xAARRGGBB and keep their alpha, unlike theme colours,
                    // which come from 0xRRGGBB values.
                    ColorSets.Add(new ColorSetBase(set.Name, set.Colors.Select(ColorFromArgb)));
                }
            }

            if (settings.SavedThemeFontsSets != null)
            {
                foreach (ThemeFontSetSettings set in ObjectSerializer.DeserializeFromBinary<List<ThemeFontSetSettings>>(settings.SavedThemeFontsSets) ?? new List<ThemeFontSetSettings>())
                {
                    FontSets.Add(new FontSet(set.Name,
                        new FontScript(set.LatinMajorFont, set.LatinMinorFont),
                        new FontScript(set.EastAsianMajorFont, set.EastAsianMinorFont),
                        new FontScript(set.ComplexMajorFont, set.ComplexMinorFont)));
                }
            }
        }

        /// <summary>
        /// Empty, missing or malformed JSON each give an empty list, so callers need no null check
        /// and may append to the list returned.
        /// </summary>
        private static List<string> ReadCustomThemePaths()
        {
            string json = ReadThemeSettings()?.CustomThemes;
            if (string.IsNullOrEmpty(json))
            {
                return new List<string>();
            }

            try
            {
                return JsonSerializer.Deserialize<List<string>>(json) ?? new List<string>();
            }
            catch (JsonException)
            {
                return new List<string>();
            }
        }

        private static IThemeSettings ReadThemeSettings()
        {
            ISettingsRepository repository = SettingsRepository;
            return repository == null ? null : IThemeSettingsExtensions.Read<IThemeSettings>(repository);
        }

        /// <summary>
        /// Reads the current settings, lets update change them and writes the whole object back;
        /// with no repository, update is not called.
        /// </summary>
        private static void WriteThemeSettings(Action<IThemeSettings> update)
        {
            ISettingsRepository repository = SettingsRepository;
            if (repository != null)
            {
                IThemeSettings settings = IThemeSettingsExtensions.Read<IThemeSettings>(repository);
                update(settings);
                IThemeSettingsExtensions.Write(repository, settings);
            }
        }

        private static Color ColorFromRgb(uint rgb)
        {
            // Takes bits 16–23, 8–15 and 0–7 as red, green and blue, ignores the top byte and
            // makes the colour opaque. For example, 0x1F4E79 gives R 0x1F, G 0x4E and B 0x79.
            return Color.FromRgb((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }

        private static Color ColorFromArgb(uint argb)
        {
            // The same layout, with the top byte as alpha: 0x801F4E79 gives A 0x80, R 0x1F, G 0x4E
            // and B 0x79.
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        private void ColorSet_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the set. A click whose DataContext is not a
            // colour set does nothing.
            ExecuteIfPossible(ApplyColorSetCommand, (sender as FrameworkElement)?.DataContext as ColorSetBase);
        }

        private void FontSet_Click(object sender, RoutedEventArgs e)
        {
            ExecuteIfPossible(ApplyFontSetCommand, (sender as FrameworkElement)?.DataContext as FontSet);
        }

        private static void ExecuteIfPossible(ICommand command, object parameter)
        {
            // Runs only when a set was found, a command is bound and the command agrees to run.
            if (parameter != null && command?.CanExecute(parameter) == true)
            {
                command.Execute(parameter);
            }
        }
    }
}
