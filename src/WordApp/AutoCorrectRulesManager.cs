/*
 * Turns the saved proofing options into on/off rule updates for a document, and can switch one
 * rule off again. Saved options come from the application settings repository as a binary value.
 * Each of the four setting lists is then rebuilt from its enum, so every enum value has an entry,
 * on by default, with stored values copied over. LoadAutoCorrectRules walks static maps from
 * engine rule ID to setting type, sends the matching values to the document in one batch, and
 * reports the ShowAutoCorrect setting. StopAutoCorrectRule looks the other way through the same
 * maps.
 */
using CommonServiceLocator;
using QuareFen.Serialization;
using OfficeSuite.Localization;
using OfficeSuite.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WordApp.Settings;

namespace WordApp
{
    public class AutoCorrectRulesManager
    {
        // different dictionaries allows faster access
        static Dictionary<quarefen.wordbe.AutoCorrectRulesID, int> _autoCorrectRulesMap = null;
        /// <summary>
        /// Keys are the engine rule IDs sent to the document; values are the int SettingType of the
        /// dialog setting that switches each rule, e.g. recognizeHyperlink finds the
        /// DetectHyperlinks entry.
        /// </summary>
        static Dictionary<quarefen.wordbe.AutoCorrectRulesID, int> _correctSpellingMap = null;
        static Dictionary<quarefen.wordbe.AutoCorrectRulesID, int> _autoFormatRulesMap = null;

        /// <summary>
        /// Runs once before any static member is used, so the maps are filled before
        /// LoadAutoCorrectRules or StopAutoCorrectRule reads them.
        /// </summary>
        static AutoCorrectRulesManager()
        {
            InitMaps();
        }

        static void InitMaps()
        {
            // auto correct
            _autoCorrectRulesMap = new Dictionary<quarefen.wordbe.AutoCorrectRulesID, int>();
            _autoCorrectRulesMap.Add(quarefen.wordbe.AutoCorrectRulesID.capitalizeFirstLetterOfSentence, (int)ProofingOptionsAutoCorrectSettingEnum.CapitalizeFirstLetterOfSentences);
            _autoCorrectRulesMap.Add(quarefen.wordbe.AutoCorrectRulesID.recognizeHyperlink, (int)ProofingOptionsAutoCorrectSettingEnum.DetectHyperlinks);
            _autoCorrectRulesMap.Add(quarefen.wordbe.AutoCorrectRulesID.correctTWoINitialCApitals, (int)ProofingOptionsAutoCorrectSettingEnum.CorrectTWoINitialCApitals);

            // correct spelling
            _correctSpellingMap = new Dictionary<quarefen.wordbe.AutoCorrectRulesID, int>();

            // auto format
            _autoFormatRulesMap = new Dictionary<quarefen.wordbe.AutoCorrectRulesID, int>();
            // The correct-spelling map stays empty, so its list sends nothing; these three
            // auto-format rules and the three auto-correct rules above are the six that reach the
            // document.
            _autoFormatRulesMap.Add(quarefen.wordbe.AutoCorrectRulesID.automaticNumbering, (int)ProofingOptionsAutoFormatSettingEnum.AutomaticNumbering);
            _autoFormatRulesMap.Add(quarefen.wordbe.AutoCorrectRulesID.automaticBullets, (int)ProofingOptionsAutoFormatSettingEnum.AutomaticBullets);
            _autoFormatRulesMap.Add(quarefen.wordbe.AutoCorrectRulesID.smartQuotes, (int)ProofingOptionsAutoFormatSettingEnum.SmartQuotes);

        }

        /// <summary>
        /// Appends one update per map entry whose setting type is found in dialogSettings, carrying
        /// that setting's current Value.
        /// </summary>
        static void AddRules(quarefen.wordbe.AutoCorrectRuleUpdateInfoVector rules, 
            BindingList<ProofingOptionsSetting> dialogSettings, Dictionary<quarefen.wordbe.AutoCorrectRulesID, int> rulesMap)
        {
            foreach (var rule in rulesMap)
            {
                try
                {
                    // With no match First throws, and so do the null default of an empty list and
                    // a null list; the catch then skips the entry, so a missing setting adds no
                    // update at all.
                    var setting = dialogSettings.DefaultIfEmpty(null).First(arg => arg.SettingType == rule.Value);
                    if (setting != null)
                    {
                        rules.Add(new quarefen.wordbe.AutoCorrectRuleUpdateInfo(rule.Key, setting.Value));
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Reads the saved options afresh on each call. Example: with DetectHyperlinks stored as
        /// false, the single batch sent by updateAutoCorrectRules holds (recognizeHyperlink,
        /// false).
        /// </summary>
        public static void LoadAutoCorrectRules(quarefen.wordbe.WBEWordDocument document, out bool showAutoCorrect)
        {
            var dialogSettings = GetSettingsForDialogProofOptions();

            var autoCorrectSettingsList = dialogSettings?.AutoCorrectSettingsList;
            var spellingSettingsList = dialogSettings?.CorrectSpellingSettingsList;
            var autoFormatSettingsList = dialogSettings?.AutoFormatSettingsList;
            var spellingOptionsSettingsList = dialogSettings?.SpellingOptionsSettingsList;

            quarefen.wordbe.AutoCorrectRuleUpdateInfoVector rules = new quarefen.wordbe.AutoCorrectRuleUpdateInfoVector();
            AddRules(rules, autoCorrectSettingsList, _autoCorrectRulesMap);
            AddRules(rules, spellingSettingsList, _correctSpellingMap);
            AddRules(rules, autoFormatSettingsList, _autoFormatRulesMap);

            document.updateAutoCorrectRules(rules);

            showAutoCorrect = false;
            // The normalized list has an entry for every enum value, ShowAutoCorrect included, so
            // the false default is replaced by the stored value, or by true when nothing was
            // stored.
            foreach (var item in autoCorrectSettingsList)
            {
                if (item.SettingType == (int)ProofingOptionsAutoCorrectSettingEnum.ShowAutoCorrect)
                {
                    showAutoCorrect = item.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Switches off the rule's setting as the proofing options dialog stores it; the settings'
        /// notice then reloads the rules. A rule with no setting is left on.
        /// </summary>
        public static void StopAutoCorrectRule(quarefen.wordbe.AutoCorrectRulesID rule)
        {
            var options = new ProofingOptionsDialogViewModel();
            // The auto-correct map is checked before the auto-format one, and the spelling map is
            // not consulted; a rule ID found in neither gives null, and nothing is stored.
            var setting = _autoCorrectRulesMap.TryGetValue(rule, out int settingType) ? options.AutoCorrectSettingsList.FirstOrDefault(s => s.SettingType == settingType)
                : _autoFormatRulesMap.TryGetValue(rule, out settingType) ? options.AutoFormatSettingsList.FirstOrDefault(s => s.SettingType == settingType)
                : null;
            if (setting != null)
            {
                setting.Value = false;
                options.StoreToSettings();
            }
        }

        /// <summary>
        /// Builds one setting per enum value, in enum order, each switched on. The title key is the
        /// prefix plus the numeric value, so value 2 with prefix ProofingDlgAutoFormatOptions looks
        /// up ProofingDlgAutoFormatOptions2. The (int) unboxing cast needs an int-backed enum.
        /// </summary>
        private static BindingList<ProofingOptionsSetting> InitList(Type enumType, string localizationString)
        {
            var list = new BindingList<ProofingOptionsSetting>();
            var values = enumType.GetEnumValues();
            foreach (var item in values)
            {
                var setting = new ProofingOptionsSetting();
                setting.SettingType = (int)item;
                setting.Value = true;
                setting.Title = LocalizersRegistry.Localize(localizationString + setting.SettingType.ToString());
                setting.AutomationId = item.ToString();

                list.Add(setting);
            }

            return list;
        }

        /// <summary>
        /// Rebuilds a stored list against the current enum. Enum values missing from storage appear
        /// with their default true, stored values are copied onto matching SettingTypes, and stored
        /// entries with no enum value are dropped when First throws.
        /// </summary>
        private static BindingList<ProofingOptionsSetting> UpdateList(BindingList<ProofingOptionsSetting> settingsList,
            Type enumType, string localizationString)
        {
            var result = InitList(enumType, localizationString);
            foreach (var setting in settingsList)
            {
                try
                {
                    var item = result.DefaultIfEmpty(null).First(arg =>
                        {
                            return arg.SettingType == setting.SettingType;
                        });

                    if (item != null)
                        item.Value = setting.Value;
                }
                catch (Exception) { }
            }
            return result;
        }

        /// <summary>
        /// Reads settings afresh on each call and returns the entry holding the stored value, or
        /// true by default.
        /// </summary>
        public static ProofingOptionsSetting GetSpellingOptionSetting(ProofingOptionsSpellingOptionsSettingEnum setting)
        {
            var settings = GetSettingsForDialogProofOptions();
            if (settings == null)
                return null;

            return settings.SpellingOptionsSettingsList.FirstOrDefault(x => x.SettingType == (int)setting);
        }

        /// <summary>
        /// Takes the field by ref so it can replace it: a missing list is built fresh, and an
        /// existing one is normalized by UpdateList.
        /// </summary>
        private static void GetList(ref BindingList<ProofingOptionsSetting> list, Type type, string localizationString)
        {
            if (list == null)
            {
                list = InitList(type, localizationString);
                return;
            }

            list = UpdateList(list, type, localizationString);
        }

        /// <summary>
        /// Never returns null: with nothing stored a new instance is used, and all four lists are
        /// filled in either way.
        /// </summary>
        public static DialogProofOptionsSettings GetSettingsForDialogProofOptions()
        {
            var result = ReadDialogProofOptionsSettings();
            if (result == null)
            {
                result = new DialogProofOptionsSettings();
            }

            GetList(ref result.AutoCorrectSettingsList, typeof(ProofingOptionsAutoCorrectSettingEnum), "ProofingDlgAutoCorrectOptions");
            GetList(ref result.CorrectSpellingSettingsList, typeof(ProofingOptionsCorrectSpellingSettingEnum), "ProofingDlgCorrectSpelling");
            GetList(ref result.AutoFormatSettingsList, typeof(ProofingOptionsAutoFormatSettingEnum), "ProofingDlgAutoFormatOptions");
            GetList(ref result.SpellingOptionsSettingsList, typeof(ProofingOptionsSpellingOptionsSettingEnum), "ProofingDlgSpellingOptions");

            return result;
        }

        private static IApplicationSettingsRepository GetApplicationSettingsRepository()
    {
      return ServiceLocator.Current.GetInstance<IApplicationSettingsRepository>();
    }


    /// <summary>
    /// Returns null when the stored value is null or has zero length, which the caller treats as no
    /// saved options.
    /// </summary>
    private static DialogProofOptionsSettings ReadDialogProofOptionsSettings()
        {
            DialogProofOptionsSettings settings = null;

            var repository = GetApplicationSettingsRepository();
            var applicationSettings = repository.Read<IApplicationSettings>();
            var serializedSettings = applicationSettings.DialogProofOptionsSettings;
            if (serializedSettings != null && serializedSettings.Length > 0)
                settings = ObjectSerializer.DeserializeFromBinary<DialogProofOptionsSettings>(serializedSettings);

            return settings;
        }
    }
}
