/*
 * Hooks the Documents app into the shared bootstrapper: splash-screen and single-instance mutex
 * operations are forwarded to a native helper library through P/Invoke. RunApp builds the WPF App,
 * wires its LoadingCompleted event back to the bootstrapper and runs the message loop, which
 * blocks until the app exits. Before that, OnBeforeApplicationRun starts assembly preloading
 * without waiting for it.
 */
using OfficeSuite.Bootstrapper;
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace WordApp
{
    class Bootstrapper : BootstrapperBase
    {
        #region Native methods
        private const string NativeBootstrapperLibraryName = "OfficeSuite.Documents.Bootstrapper.dll";

        [DllImport(NativeBootstrapperLibraryName, EntryPoint = "ShowSplashScreen")]
        public static extern int ShowSplashScreenNative();

        [DllImport(NativeBootstrapperLibraryName, EntryPoint = "HideSplashScreen")]
        public static extern int HideSplashScreenNative();

        [DllImport(NativeBootstrapperLibraryName, EntryPoint = "IsAnotherProcessInstanceRunning", CharSet = CharSet.Unicode)]
        private static extern bool IsAnotherProcessInstanceRunningNative(string str, out IntPtr mutexHandle);

        [DllImport(NativeBootstrapperLibraryName, EntryPoint = "CloseMutex")]
        public static extern void CloseMutexNative(IntPtr mutexHandle);
        #endregion

        /// <summary>
        /// Mutex name the base class uses to detect another running Documents process.
        /// </summary>
        protected override string ProcessMutexName => "OfficeSuite_Documents_ProcessMutex";

        protected override void RunApp()
        {
            // InitializeComponent loads the App XAML resources, and it must come before Run.
            var application = new App();
            application.InitializeComponent();
            // Subscribed before Run so the bootstrapper hears when loading has finished, for
            // example to react to the app having loaded.
            application.LoadingCompleted += App_LoadingCompleted;
            application.Run();
        }

        protected override int ShowSplashScreen() => ShowSplashScreenNative();

        protected override int HideSplashScreen() => HideSplashScreenNative();

        protected override bool IsAnotherProcessInstanceRunning(string str, out IntPtr mutexHandle) =>
            IsAnotherProcessInstanceRunningNative(str, out mutexHandle);

        protected override void CloseMutex(IntPtr mutexHandle) => CloseMutexNative(mutexHandle);

        protected override bool OnBeforeApplicationRun(bool isAnotherProcessInstanceRunning)
        {
            // Preload assemblies
            AssemblyPreloader.Instance.PreloadAssembliesAsync().Forget(QuareFen.ErrorHandler.DoNothing);

            return base.OnBeforeApplicationRun(isAnotherProcessInstanceRunning);
        }

        private void App_LoadingCompleted(object sender, EventArgs e)
        {
            OnLoadingCompleted();
        }
    }
}
