/*
 * Loads four groups of proofing toggles through AutoCorrectRulesManager and exposes each group
 * with a visibility that collapses when the group is null or empty. The OK command writes the
 * groups back to the application settings repository. Saving reads the stored binary blob,
 * deserializes it and compares each group by setting type and value. It serializes and writes a
 * new blob only when a group differs, and when an old blob exists, only if the bytes differ as
 * well. Titles are marked NonSerialized, so serializers that honor the attribute leave them out of
 * the blob.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using MiraLor;


using OfficeSuite.Settings;

using QuareFen.Serialization;

using WordApp.Settings;

namespace WordApp
{
    public class ProofingOptionsDialogViewModel : ViewModelBase
    {
        public BindingList<ProofingOptionsSetting> AutoCorrectSettingsList { get; set; }

        /// <summary>
        /// Collapsed for both a null list and an empty list, so a group with no settings hides its
        /// section; the other three visibilities follow the same rule.
        /// </summary>
        public Visibility AutoCorrectVisible => AutoCorrectSettingsList == null || AutoCorrectSettingsList.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

        public BindingList<ProofingOptionsSetting> CorrectSpellingSettingsList { get; set; }

        public Visibility CorrectSpellingVisible => CorrectSpellingSettingsList == null || CorrectSpellingSettingsList.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

        public BindingList<ProofingOptionsSetting> AutoFormatSettingsList { get; set; }

        public Visibility AutoFormatVisible => AutoFormatSettingsList == null || AutoFormatSettingsList.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

        public BindingList<ProofingOptionsSetting> SpellingOptionsSettingsList { get; set; }

        public Visibility SpellingOptionsVisible => SpellingOptionsSettingsList == null || SpellingOptionsSettingsList.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

        private readonly IApplicationSettingsRepository applicationSettingsRepository;

        public ICommand OkClicked { get; private set; }

        /// <summary>
        /// Resolves the repository through the common service locator; the second constructor takes
        /// it directly.
        /// </summary>
        public ProofingOptionsDialogViewModel() : this(CommonServiceLocator.ServiceLocator.Current.GetInstance<IApplicationSettingsRepository>())
        {
        }

        public ProofingOptionsDialogViewModel(IApplicationSettingsRepository applicationSettingsRepository)
        {
            this.applicationSettingsRepository = applicationSettingsRepository;

            // The command ignores its argument and saves every group.
            OkClicked = new DelegateCommand(arg => OnApply());

            // Lists are loaded during construction, so bindings see them on first read.
            InitLists();
        }

        /// <summary>
        /// Returns true when both lists are null, or when they have equal counts and each old
        /// item's SettingType is found in newList with the same Value. Lookup is by type, not
        /// index, so reordering alone counts as equal. A type missing from newList makes First
        /// throw, which is caught and reported as a difference. Example: old [(1,true),(2,false)]
        /// and new [(2,false),(1,true)] give true; new [(1,true),(3,false)] gives false.
        /// </summary>
        private bool CompareLists(BindingList<ProofingOptionsSetting> oldList, BindingList<ProofingOptionsSetting> newList)
        {
            if (oldList == null && newList == null)
            {
                return true;
            }

            if (oldList == null || newList == null)
            {
                return false;
            }

            if (oldList.Count != newList.Count)
            {
                return false;
            }

            foreach (var oldItem in oldList)
            {
                try
                {
                    //the second item can be searched by type not index
                    var newItem = newList.First(item => item.SettingType == oldItem.SettingType);
                    if (newItem.Value != oldItem.Value)
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        private void InitLists()
        {
            LoadFromSettings();
        }

        public void LoadFromSettings()
        {
            try
            {
                // If the manager returns null, every list becomes null through the
                // null-conditional reads. Any exception is swallowed and leaves the lists as they
                // were, which is null on first construction, so every section is hidden.
                var proofingOptionsSettings = AutoCorrectRulesManager.GetSettingsForDialogProofOptions();
                AutoCorrectSettingsList = proofingOptionsSettings?.AutoCorrectSettingsList;
                CorrectSpellingSettingsList = proofingOptionsSettings?.CorrectSpellingSettingsList;
                AutoFormatSettingsList = proofingOptionsSettings?.AutoFormatSettingsList;
                SpellingOptionsSettingsList = proofingOptionsSettings?.SpellingOptionsSettingsList;

            }
            catch (Exception)
            {

            }
        }

        private void OnApply()
        {
            StoreToSettings();
        }

        public void StoreToSettings()
        {
            // The read, the comparison and the write all run inside the repository's
            // ReadWriteAtomic callback, against the same settings object.
            applicationSettingsRepository.ReadWriteAtomic(settings =>
            {
                var currentSettingsObject = settings.DialogProofOptionsSettings;
                // A null or zero-length stored blob counts as no saved settings. Every current
                // list is then compared with null, so any non-null list counts as a change.
                var currentSettings = currentSettingsObject != null && currentSettingsObject.Length > 0 ? ObjectSerializer.DeserializeFromBinary<DialogProofOptionsSettings>(currentSettingsObject) : null;

                //check if the object save changed something
                if (!CompareLists(currentSettings?.AutoCorrectSettingsList, AutoCorrectSettingsList) ||
                    !CompareLists(currentSettings?.CorrectSpellingSettingsList, CorrectSpellingSettingsList) ||
                    !CompareLists(currentSettings?.AutoFormatSettingsList, AutoFormatSettingsList) ||
                    !CompareLists(currentSettings?.SpellingOptionsSettingsList, SpellingOptionsSettingsList))
                {
                    // The new object references the view model's own lists rather than copies of
                    // them.
                    DialogProofOptionsSettings newSettings = new DialogProofOptionsSettings();
                    newSettings.AutoCorrectSettingsList = AutoCorrectSettingsList;
                    newSettings.CorrectSpellingSettingsList = CorrectSpellingSettingsList;
                    newSettings.AutoFormatSettingsList = AutoFormatSettingsList;
                    newSettings.SpellingOptionsSettingsList = SpellingOptionsSettingsList;

                    var newSettingsObject = newSettings != null ? ObjectSerializer.SerializeToBinary(newSettings) : null;
                    // When both blobs exist, the byte arrays are compared element by element and
                    // written only if they differ. When no blob was stored before, the new one is
                    // assigned directly.
                    if (newSettingsObject != null && currentSettingsObject != null)
                    {
                        if (!System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(newSettingsObject, currentSettingsObject))
                        {
                            settings.DialogProofOptionsSettings = newSettingsObject;
                        }
                    }
                    else
                    {
                        settings.DialogProofOptionsSettings = newSettingsObject;
                    }
                }
            });
        }
    }

    /// <summary>
    /// A single toggle: Value is its on/off state, and SettingType identifies it when lists are
    /// compared.
    /// </summary>
    [Serializable]
    public class ProofingOptionsSetting
    {
        public bool Value { get; set; }
        public int SettingType { get; set; }
        public string AutomationId { get; set; }

        [NonSerialized]
        string _title;

        public string Title { get => _title; set => _title = value; }

    }

    /// <summary>
    /// One object holds all four groups; it is stored in settings as a single binary blob.
    /// </summary>
    [Serializable]
    public class DialogProofOptionsSettings
    {
        public BindingList<ProofingOptionsSetting> AutoCorrectSettingsList;
        public BindingList<ProofingOptionsSetting> CorrectSpellingSettingsList;
        public BindingList<ProofingOptionsSetting> AutoFormatSettingsList;
        public BindingList<ProofingOptionsSetting> SpellingOptionsSettingsList;
    }
}
