using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace MiraLor.WPF.Controls.TouchSelection
{
    /// <summary>
    /// The on-screen keyboard that Windows (8 and later) offers for touch and pen input.
    /// </summary>
    public static class TouchKeyboard
    {
        private const string TouchKeyboardPath = @"microsoft shared\ink\TabTip.exe";

        /// <summary>
        /// Opens the touch keyboard where the system has one; nothing happens elsewhere.
        /// </summary>
        public static void OpenWindows8TouchKeyboard()
        {
            string commonFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            string path = Path.Combine(commonFiles, TouchKeyboardPath);
            if (string.IsNullOrEmpty(commonFiles) || !File.Exists(path))
            {
                return;
            }

            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Win32Exception)
            {
                // The keyboard could not be started (it is disabled or blocked); typing goes on
                // without it.
            }
        }
    }
}
