using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using OfficeSuite.Settings;
using quarefen.wordbe;
using QuareFen.Serialization;
using WordApp.Settings;
using Xunit;
using MSString = quarefen.wordbe.String;

namespace WordApp.Tests
{
    public class Job28ProofingTests
    {
        /// <summary>
        /// Job 28: an auto-correct option the proofing options dialog stores (its view model, made
        /// by the dialog's markup, OK) reaches a document when its view loads the rules from the
        /// settings (AutoCorrectRulesManager.LoadAutoCorrectRules), and decides whether typing
        /// capitalizes the first word of a sentence.
        /// </summary>
        [Theory]
        [InlineData(true, "Hello ")]
        [InlineData(false, "hello ")]
        public void ProofingOptionDecidesTheCorrectionWhileTyping(bool capitalize, string expected)
        {
            System.GC.KeepAlive(TestApp.Services);
            var options = new ProofingOptionsDialogViewModel();
            Setting(options.AutoCorrectSettingsList, ProofingOptionsAutoCorrectSettingEnum.CapitalizeFirstLetterOfSentences).Value = capitalize;
            options.OkClicked.Execute(null);

            WBEWordDocument document = WBEWordDocumentFactory.newDocument(TestData.Directory, null, 1033);
            EditorView editor = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96).getEditorView();
            AutoCorrectRulesManager.LoadAutoCorrectRules(document, out bool showAutoCorrectButtons);
            foreach (char typed in "hello ")
            {
                editor.insertString(new MSString(typed.ToString()), 1033);
            }

            Assert.True(showAutoCorrectButtons);
            Assert.Equal(expected, editor.getEntireTextStringForIC(0, editor.getTextLength()).TrimEnd('\r'));
        }

        /// <summary>
        /// Job 28: "Stop auto-correcting" in a correction's menu (WordDocumentEditorCommands.StopAutoCorrect)
        /// switches off the setting of the rule that made the correction, as the proofing options
        /// dialog stores it; the settings notice names those settings, and rules loaded from them
        /// no longer make the correction.
        /// </summary>
        [Fact]
        public void StopAutoCorrectingSwitchesOffTheRuleThatMadeTheCorrection()
        {
            var repository = TestApp.Services.GetInstance<IApplicationSettingsRepository>();
            var options = new ProofingOptionsDialogViewModel();
            Setting(options.AutoCorrectSettingsList, ProofingOptionsAutoCorrectSettingEnum.CapitalizeFirstLetterOfSentences).Value = true;
            options.OkClicked.Execute(null);
            EditorView editor = TypeWithStoredRules("hello ");
            var noticed = new List<string>();

            using (repository.SubscribeForNotifications<IApplicationSettings>(noticed.AddRange, null))
            {
                AutoCorrectRulesManager.StopAutoCorrectRule(editor.getAppliedCorrections().Single().getRuleId());
            }

            Assert.Contains(nameof(IApplicationSettings.DialogProofOptionsSettings), noticed);
            editor = TypeWithStoredRules("hello ");
            Assert.Equal("hello ", editor.getEntireTextStringForIC(0, editor.getTextLength()).TrimEnd('\r'));
            Assert.Empty(editor.getAppliedCorrections());
        }

        private static EditorView TypeWithStoredRules(string text)
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(TestData.Directory, null, 1033);
            EditorView editor = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96).getEditorView();
            AutoCorrectRulesManager.LoadAutoCorrectRules(document, out bool _);
            foreach (char typed in text)
            {
                editor.insertString(new MSString(typed.ToString()), 1033);
            }
            return editor;
        }

        /// <summary>
        /// Job 28: options stored by another version are read against the options of this one: an
        /// option missing from the store gets its default (on), one this version does not know is
        /// dropped, and a stored value is kept.
        /// </summary>
        [Fact]
        public void StoredOptionsAreReadAgainstTheOptionsOfThisVersion()
        {
            var repository = TestApp.Services.GetInstance<IApplicationSettingsRepository>();
            var stored = new DialogProofOptionsSettings
            {
                AutoCorrectSettingsList = new BindingList<ProofingOptionsSetting>
                {
                    new ProofingOptionsSetting { SettingType = (int)ProofingOptionsAutoCorrectSettingEnum.DetectHyperlinks, Value = false },
                    new ProofingOptionsSetting { SettingType = 99, Value = false },
                },
            };
            repository.Write<IApplicationSettings>(settings => settings.DialogProofOptionsSettings = ObjectSerializer.SerializeToBinary(stored));

            DialogProofOptionsSettings read = AutoCorrectRulesManager.GetSettingsForDialogProofOptions();

            Assert.Equal(new[] { 1, 2, 3, 4 }, read.AutoCorrectSettingsList.Select(s => s.SettingType));
            Assert.False(Setting(read.AutoCorrectSettingsList, ProofingOptionsAutoCorrectSettingEnum.DetectHyperlinks).Value);
            Assert.True(Setting(read.AutoCorrectSettingsList, ProofingOptionsAutoCorrectSettingEnum.CorrectTWoINitialCApitals).Value);
            Assert.All(read.AutoFormatSettingsList, s => Assert.True(s.Value));
        }

        private static ProofingOptionsSetting Setting(BindingList<ProofingOptionsSetting> list, ProofingOptionsAutoCorrectSettingEnum type)
        {
            return list.Single(s => s.SettingType == (int)type);
        }
    }
}
