/*
 * Loads the template through the window's view model, then deletes a temporary template file
 * whether loading succeeded or threw. An exception from loading still reaches the caller after the
 * cleanup.
 */
using System.IO;
using System.Threading.Tasks;
using QuareFen.Logging;

namespace MiraLor.CommandLine.Commands
{
    /// <summary>
    /// Opens a template as a new document in the window; a temporary template is deleted once it
    /// is loaded.
    /// </summary>
    public class OpenTemplateStartupCommand : IStartupCommand
    {
        private readonly MSWindow window;
        private readonly string templatePath;
        private readonly bool isTemporary;

        public OpenTemplateStartupCommand(MSWindow window, string templatePath, bool isTemporary)
        {
            this.window = window;
            this.templatePath = templatePath;
            this.isTemporary = isTemporary;
        }

        public async Task Execute()
        {
            try
            {
                await window.ViewModel.OpenTemplate(templatePath);
            }
            finally
            {
                // This sits in finally so the temporary file is removed even when OpenTemplate
                // fails.
                if (isTemporary)
                {
                    try
                    {
                        File.Delete(templatePath);
                    }
                    catch (IOException ex)
                    {
                        // An IOException while deleting is only logged, so it neither fails the
                        // command nor hides the outcome of loading.
                        Log.WriteRelease(nameof(OpenTemplateStartupCommand), "Temporary template {0} not deleted: {1}", templatePath, ex.Message);
                    }
                }
            }
        }
    }
}
