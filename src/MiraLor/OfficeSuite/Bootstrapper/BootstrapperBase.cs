using System;
using System.Threading;
using QuareFen.Logging;

namespace OfficeSuite.Bootstrapper
{
    /// <summary>
    /// Starts an application: takes the single-instance mutex, shows the splash screen for the
    /// first instance, runs the application and hides the splash once it has loaded. The splash and
    /// the mutex come from a native library; when it cannot be loaded the mutex is a managed one
    /// and no splash is shown.
    /// </summary>
    public abstract class BootstrapperBase
    {
        private bool splashScreenShown;
        private Mutex managedMutex;

        /// <summary>
        /// The name of the mutex that tells whether another process of the application runs.
        /// </summary>
        protected abstract string ProcessMutexName { get; }

        /// <summary>
        /// Whether another process of the application was running when this one started.
        /// </summary>
        protected bool AnotherProcessInstanceRunning { get; private set; }

        /// <summary>
        /// Creates and runs the application; returns when it ends.
        /// </summary>
        protected abstract void RunApp();

        protected abstract int ShowSplashScreen();

        protected abstract int HideSplashScreen();

        protected abstract bool IsAnotherProcessInstanceRunning(string str, out IntPtr mutexHandle);

        protected abstract void CloseMutex(IntPtr mutexHandle);

        public void Run()
        {
            IntPtr mutexHandle = IntPtr.Zero;
            try
            {
                AnotherProcessInstanceRunning = CheckAnotherProcessInstanceRunning(out mutexHandle);
                if (!AnotherProcessInstanceRunning)
                {
                    splashScreenShown = CallNative(() => ShowSplashScreen(), nameof(ShowSplashScreen));
                }

                if (OnBeforeApplicationRun(AnotherProcessInstanceRunning))
                {
                    RunApp();
                }
            }
            finally
            {
                OnLoadingCompleted();
                ReleaseMutex(mutexHandle);
            }
        }

        /// <summary>
        /// Last step before the application runs; returns whether it runs.
        /// </summary>
        protected virtual bool OnBeforeApplicationRun(bool isAnotherProcessInstanceRunning)
        {
            return true;
        }

        /// <summary>
        /// Hides the splash screen once the application has loaded its window.
        /// </summary>
        protected virtual void OnLoadingCompleted()
        {
            if (splashScreenShown)
            {
                splashScreenShown = false;
                CallNative(() => HideSplashScreen(), nameof(HideSplashScreen));
            }
        }

        private bool CheckAnotherProcessInstanceRunning(out IntPtr mutexHandle)
        {
            mutexHandle = IntPtr.Zero;
            try
            {
                return IsAnotherProcessInstanceRunning(ProcessMutexName, out mutexHandle);
            }
            catch (Exception ex) when (IsMissingNativeLibrary(ex))
            {
                Log.WriteRelease(nameof(BootstrapperBase), "Native bootstrapper not available, managed mutex used: {0}", ex.Message);
                managedMutex = new Mutex(true, ProcessMutexName, out bool createdNew);
                if (!createdNew)
                {
                    managedMutex.Dispose();
                    managedMutex = null;
                }

                return !createdNew;
            }
        }

        private void ReleaseMutex(IntPtr mutexHandle)
        {
            if (managedMutex != null)
            {
                managedMutex.ReleaseMutex();
                managedMutex.Dispose();
                managedMutex = null;
            }
            else if (mutexHandle != IntPtr.Zero)
            {
                CallNative(() => { CloseMutex(mutexHandle); return 0; }, nameof(CloseMutex));
            }
        }

        private static bool CallNative(Func<int> call, string name)
        {
            try
            {
                call();
                return true;
            }
            catch (Exception ex) when (IsMissingNativeLibrary(ex))
            {
                Log.WriteRelease(nameof(BootstrapperBase), "{0} not available: {1}", name, ex.Message);
                return false;
            }
        }

        private static bool IsMissingNativeLibrary(Exception ex)
        {
            return ex is DllNotFoundException || ex is EntryPointNotFoundException || ex is BadImageFormatException;
        }
    }
}
