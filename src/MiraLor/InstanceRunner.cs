using System.Diagnostics;
using System.Linq;
using System.Reflection;
using QuareFen.Logging;

namespace MiraLor
{
    /// <summary>
    /// Starts new instances of the running application, each with the document it should show.
    /// The arguments are the ones CommandLineArguments reads: the file, "-template" with
    /// "-temporary", "-recover" with the file, or "-new".
    /// </summary>
    public class InstanceRunner
    {
        public static InstanceRunner Runner { get; } = new InstanceRunner();

        public void OpenFile(string filePath)
        {
            Start(Quote(filePath));
        }

        /// <summary>
        /// Opens a template as a new document in a new instance; a temporary template is deleted
        /// once that instance has loaded it.
        /// </summary>
        public void OpenTemplateFile(string templatePath, bool isTemporary)
        {
            Start("-template " + Quote(templatePath) + (isTemporary ? " -temporary" : string.Empty));
        }

        /// <summary>
        /// Recovers a document from the working copy in recoveryFolder in a new instance.
        /// </summary>
        public void RecoverFile(string filePath, string recoveryFolder)
        {
            Start("-recover " + Quote(recoveryFolder) + (filePath != null ? " " + Quote(filePath) : string.Empty));
        }

        public void NewDocument()
        {
            Start("-new");
        }

        private static void Start(string arguments)
        {
            string executable = Process.GetCurrentProcess().MainModule?.FileName ?? Assembly.GetEntryAssembly()?.Location;
            Log.WriteRelease(nameof(InstanceRunner), "Starting {0} {1}", executable, arguments);
            Process.Start(new ProcessStartInfo(executable, arguments) { UseShellExecute = false });
        }

        private static string Quote(string argument)
        {
            return "\"" + argument.Replace("\"", "\\\"") + "\"";
        }
    }
}
