using OfficeSuite.Settings;
using WordApp.Settings;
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
    }
}
