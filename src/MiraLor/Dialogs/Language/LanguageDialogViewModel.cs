using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuareFen.Configuration.LocalStorageSettings;

namespace MiraLor
{
    /// <summary>
    /// The languages text can be marked with: the languages used last first, then all in
    /// alphabetical order, each saying whether its spelling is checked.
    /// </summary>
    public class LanguageDialogViewModel : ViewModelBase
    {
        private const int MaxRecentLanguages = 5;

        private readonly ISettingsRepository _settingsRepository;
        private LanguageItemViewModel _selectedLanguage;

        /// <param name="spellCheckedLanguages">ISO names of the languages whose spelling the system checks.</param>
        /// <param name="availableIsoLanguageCodes">ISO names of the languages the document can be marked with.</param>
        public LanguageDialogViewModel(IEnumerable<string> spellCheckedLanguages, ISettingsRepository settingsRepository, IEnumerable<string> availableIsoLanguageCodes)
        {
            _settingsRepository = settingsRepository;
            var spellChecked = new HashSet<string>(spellCheckedLanguages ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);

            List<LanguageItemViewModel> all = (availableIsoLanguageCodes ?? Enumerable.Empty<string>())
                .Select(ToCulture)
                .Where(culture => culture != null && culture.LCID > 0)
                .GroupBy(culture => culture.LCID)
                .Select(group => new LanguageItemViewModel(group.First(), spellChecked.Contains(group.First().Name)))
                .OrderBy(language => language.DisplayName, StringComparer.CurrentCultureIgnoreCase)
                .ToList();

            List<string> recent = _settingsRepository?.Read<ILanguageDialogSettings>().RecentLanguages ?? new List<string>();
            RecentLanguages = recent
                .Select(name => all.FirstOrDefault(language => string.Equals(language.IsoName, name, StringComparison.OrdinalIgnoreCase)))
                .Where(language => language != null)
                .ToList();
            Languages = all;
        }

        public List<LanguageItemViewModel> RecentLanguages { get; }

        public List<LanguageItemViewModel> Languages { get; }

        public LanguageItemViewModel SelectedLanguage
        {
            get { return _selectedLanguage; }
            set { SetProperty(ref _selectedLanguage, value); }
        }

        /// <summary>
        /// The Windows language code of the text; setting it selects that language.
        /// </summary>
        public int TextLanguageCode
        {
            get { return SelectedLanguage?.LangCode ?? 0; }
            set
            {
                SelectedLanguage = Languages.FirstOrDefault(language => language.LangCode == value) ?? SelectedLanguage;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The user confirmed the selected language: it becomes the most recent one.
        /// </summary>
        public void Accept()
        {
            if (SelectedLanguage == null || _settingsRepository == null)
            {
                return;
            }

            string name = SelectedLanguage.IsoName;
            _settingsRepository.ReadWriteAtomic<ILanguageDialogSettings>(settings =>
            {
                List<string> recent = settings.RecentLanguages ?? new List<string>();
                recent.RemoveAll(item => string.Equals(item, name, StringComparison.OrdinalIgnoreCase));
                recent.Insert(0, name);
                settings.RecentLanguages = recent.Take(MaxRecentLanguages).ToList();
            });
        }

        private static CultureInfo ToCulture(string isoName)
        {
            try
            {
                return string.IsNullOrEmpty(isoName) ? null : CultureInfo.GetCultureInfo(isoName);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }
}
