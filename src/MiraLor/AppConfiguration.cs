using System;
using System.Linq;

namespace MiraLor
{
    /// <summary>
    /// Run-time switches of the application, taken from its command line:
    /// "-automation:off|AccessP2|IW", "-automationtest" and "-debugcommands".
    /// </summary>
    public static class AppConfiguration
    {
        static AppConfiguration()
        {
            string[] arguments = Environment.GetCommandLineArgs().Skip(1).ToArray();
            foreach (string argument in arguments)
            {
                string option = argument.TrimStart('-', '/');
                if (option.StartsWith("automation:", StringComparison.OrdinalIgnoreCase)
                    && Enum.TryParse(option.Substring("automation:".Length), true, out AutomationMode mode))
                {
                    AutomationMode = mode;
                }
                else if (string.Equals(option, "automationtest", StringComparison.OrdinalIgnoreCase))
                {
                    AutomationTestModeEnabled = true;
                }
                else if (string.Equals(option, "debugcommands", StringComparison.OrdinalIgnoreCase))
                {
                    ShowDebugCommands = true;
                }
            }
        }

        /// <summary>
        /// Raised at start to the application's minimum mode.
        /// </summary>
        public static AutomationMode AutomationMode { get; set; }

        /// <summary>
        /// Automated UI tests drive the application: animations and delayed popups are left out.
        /// </summary>
        public static bool AutomationTestModeEnabled { get; set; }

        /// <summary>
        /// Shows the commands and document properties meant for developers.
        /// </summary>
        public static bool ShowDebugCommands { get; set; }

        /// <summary>
        /// The address of the AI assistant's service; empty, as the assistant is a stand-in here.
        /// </summary>
        public static string MSAIProxyApiUrl { get; set; } = string.Empty;

        /// <summary>
        /// The address of the co-editing service's proxy; empty, as the service is a stand-in here.
        /// </summary>
        public static string CollaborationProxyUrl { get; set; } = string.Empty;
    }
}
