using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordApp.Tests
{
    /// <summary>
    /// One data folder for the whole test run: the framework reads OFFICESUITE_DATA_DIR once, when its
    /// paths are first used. The folder starts with the old settings stores of an earlier version, which
    /// the start migrates.
    /// </summary>
    internal static class TestData
    {
        public static readonly string Directory = CreateDirectory();

        private static string CreateDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "WordApp.Tests." + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(Path.Combine(dir, "Documents"));
            Environment.SetEnvironmentVariable("OFFICESUITE_DATA_DIR", dir);
            File.WriteAllText(Path.Combine(dir, "settings.dat"),
                "{\"Documents\":{\"Ruler\":{\"ShowRuler\":false},\"ShowTableGridLines\":true," +
                "\"AppSettings\":{\"LastCustomPageSize\":\"10x20\"}}}");
            File.WriteAllText(Path.Combine(dir, "Documents", "settings.dat"), "{}");
            return dir;
        }
    }
}
