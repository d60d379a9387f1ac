using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using MiraLor;
using MiraLor.Utils;
using QuareFen.Logging;

namespace QuareFen.Utils
{
    /// <summary>
    /// Checks whether this program opens files of an extension, and offers to make it so.
    /// </summary>
    public static class FileAssociationsUtils
    {
        /// <summary>
        /// On Windows 10 and later a program cannot make itself the default: when this program
        /// does not open files of the extension, the user is asked whether to open the system's
        /// default-apps settings. Answering no sets suppressPrompt, so the question is not asked
        /// again. Nothing happens for an empty extension or when the prompt is suppressed.
        /// </summary>
        public static void VerifyFileAssociationsWin10(string extension, string applicationName, string message, ref bool suppressPrompt)
        {
            if (!ShouldAsk(extension, suppressPrompt))
            {
                return;
            }

            if (Ask(message, applicationName))
            {
                UriUtils.Open("ms-settings:defaultapps", false);
            }
            else
            {
                suppressPrompt = true;
            }
        }

        /// <summary>
        /// Before Windows 10: when this program does not open files of the extension, the user is
        /// asked whether it should; yes makes it open them for the current user, no sets
        /// suppressPrompt. Nothing happens for an empty extension or when the prompt is suppressed.
        /// </summary>
        public static void VerifyFileAssociations(string extension, string applicationName, string message, ref bool suppressPrompt)
        {
            if (!ShouldAsk(extension, suppressPrompt))
            {
                return;
            }

            if (Ask(message, applicationName))
            {
                Associate(extension, applicationName);
            }
            else
            {
                suppressPrompt = true;
            }
        }

        private static bool ShouldAsk(string extension, bool suppressPrompt)
        {
            return !suppressPrompt && !string.IsNullOrEmpty(extension)
                && Environment.OSVersion.Platform == PlatformID.Win32NT && !IsAssociated(extension);
        }

        private static bool Ask(string message, string applicationName)
        {
            return MSMessageBox.Show(message ?? string.Empty, applicationName, MSMessageBoxButton.YesNo,
                MSMessageBoxImage.Question, "dialogFileAssociations") == MSMessageBoxResult.Yes;
        }

        /// <summary>
        /// True when the open command of the extension's file type runs this program.
        /// </summary>
        private static bool IsAssociated(string extension)
        {
            try
            {
                using (var ext = Registry.ClassesRoot.OpenSubKey(extension))
                {
                    string progId = ext?.GetValue(null) as string;
                    if (string.IsNullOrEmpty(progId))
                    {
                        return false;
                    }

                    using (var command = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
                    {
                        string commandLine = command?.GetValue(null) as string;
                        string exe = Path.GetFileName(ApplicationUtils.GetExePath() ?? string.Empty);
                        return commandLine != null && exe.Length > 0
                            && commandLine.IndexOf(exe, StringComparison.OrdinalIgnoreCase) >= 0;
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteError("FileAssociations", "Could not read the association of {0}: {1}", extension, e.Message);
                return true;
            }
        }

        /// <summary>
        /// Makes this program open files of the extension for the current user.
        /// </summary>
        private static void Associate(string extension, string applicationName)
        {
            string exePath = ApplicationUtils.GetExePath();
            string progId = Path.GetFileNameWithoutExtension(exePath) + extension;
            try
            {
                using (var ext = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + extension))
                {
                    ext.SetValue(null, progId);
                }

                using (var type = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + progId))
                {
                    type.SetValue(null, applicationName ?? progId);
                    using (var command = type.CreateSubKey(@"shell\open\command"))
                    {
                        command.SetValue(null, "\"" + exePath + "\" \"%1\"");
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteError("FileAssociations", "Could not associate {0}: {1}", extension, e.Message);
            }
        }
    }
}
