using System.IO;
using OfficeSuite.Settings;
using QuareFen.Serialization;
using WordApp.Settings;
using WordApp.Settings.Migrations;
using Xunit;

namespace WordApp.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Job 1: the start registers the settings; the first resolve migrates the old stores in order,
        /// and a value written afterwards reads back from the settings file.
        /// </summary>
        [Fact]
        public void StartMigratesOldSettingsAndKeepsChanges()
        {
            var repository = TestApp.Services.GetInstance<IApplicationSettingsRepository>();

            IApplicationSettings settings = IApplicationSettingsExtensions.Read<IApplicationSettings>(repository);
            Assert.False(settings.ShowRuler);
            Assert.True(settings.ShowTableGridLines);
            Assert.Equal("10x20", settings.LastCustomPageSize);

            repository.Write(s => s.LastCustomMargin = "1;1;1;1");
            Assert.Equal("1;1;1;1", IApplicationSettingsExtensions.Read<IApplicationSettings>(repository).LastCustomMargin);
        }

        /// <summary>
        /// Job 1: the proofing options of an old version, which DialogProofOptionsSettings keeps in
        /// fields, come through the documents settings migrator with their values.
        /// </summary>
        [Fact]
        public void MigrationKeepsOldProofingOptions()
        {
            string dir = Directory.CreateDirectory(Path.Combine(TestData.Directory, "OldProofing")).FullName;
            string shared = Path.Combine(dir, "settings.dat");
            File.WriteAllText(shared, "{\"Documents\":{\"ProofOptions\":{\"DialogOptions\":" +
                "{\"AutoCorrectSettingsList\":[{\"Value\":false,\"SettingType\":3}]}}}}");
            var repository = new ApplicationSettingsRepository(Path.Combine(dir, "documents-settings.dat"));

            new DocumentsSettingsMigrator(shared, Path.Combine(dir, "module.dat")).Migrate(repository);

            byte[] stored = IApplicationSettingsExtensions.Read<IApplicationSettings>(repository).DialogProofOptionsSettings;
            ProofingOptionsSetting setting = Assert.Single(ObjectSerializer.DeserializeFromBinary<DialogProofOptionsSettings>(stored).AutoCorrectSettingsList);
            Assert.Equal((3, false), (setting.SettingType, setting.Value));
        }
    }
}
