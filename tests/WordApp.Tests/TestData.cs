using System;
using System.IO;

namespace WordApp.Tests
{
    /// <summary>
    /// One data folder for the whole test run: the framework reads OFFICESUITE_DATA_DIR once, when its
    /// paths are first used, so every test that touches settings goes through here first.
    /// </summary>
    internal static class TestData
    {
        public static readonly string Directory = CreateDirectory();

        private static string CreateDirectory()
        {
            string dir = Path.Combine(Path.GetTempPath(), "WordApp.Tests." + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("OFFICESUITE_DATA_DIR", dir);
            return dir;
        }
    }
}
