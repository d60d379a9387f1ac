using CommonServiceLocator;
using WordApp.DIConfig;

namespace WordApp.Tests
{
    /// <summary>
    /// Starts the program's services once per test run, as App does at start (DependencyConfig.Setup),
    /// with the settings kept in the test data folder.
    /// </summary>
    internal static class TestApp
    {
        private static readonly object Gate = new object();
        private static bool _started;

        public static IServiceLocator Services
        {
            get
            {
                lock (Gate)
                {
                    if (!_started)
                    {
                        System.GC.KeepAlive(TestData.Directory);
                        DependencyConfig.Setup();
                        _started = true;
                    }
                    return ServiceLocator.Current;
                }
            }
        }
    }
}
