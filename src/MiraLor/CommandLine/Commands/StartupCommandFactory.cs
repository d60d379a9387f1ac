/*
 * Create checks the parsed arguments in a fixed priority: recover, then file, then template. It
 * returns the command for the first of these with a non-empty value and falls back to a new
 * document. Create itself never reads Messenger, which is exposed to derived factories that
 * override Create.
 */
using System.Collections.Generic;
using Prism.Events;

namespace MiraLor.CommandLine.Commands
{
    /// <summary>
    /// Picks what the application does at start from its command line (see CommandLineArguments):
    /// recover a document, open the file, open the template, or start a new document.
    /// </summary>
    public class StartupCommandFactory
    {
        public StartupCommandFactory(MSWindow window, IEventAggregator messenger)
        {
            Window = window;
            Messenger = messenger;
        }

        protected MSWindow Window { get; }

        protected IEventAggregator Messenger { get; }

        public virtual IStartupCommand Create(Dictionary<string, string> arguments)
        {
            if (arguments.TryGetValue(CommandLineArguments.Recover, out string recoveryFolder) && !string.IsNullOrEmpty(recoveryFolder))
            {
                // The file may be absent here, and the recover command then gets a null path.
                arguments.TryGetValue(CommandLineArguments.File, out string recoveredFilePath);
                return new RecoverFileStartupCommand(Window, recoveredFilePath, recoveryFolder);
            }

            // A file wins over a template when both are given.
            if (arguments.TryGetValue(CommandLineArguments.File, out string filePath) && !string.IsNullOrEmpty(filePath))
            {
                return new OpenFileStartupCommand(Window, filePath);
            }

            if (arguments.TryGetValue(CommandLineArguments.Template, out string templatePath) && !string.IsNullOrEmpty(templatePath))
            {
                // Temporary counts only for the exact value "true", as a bare "-temporary" gives;
                // "-temporary:yes" or "-temporary:True" does not.
                bool isTemporary = arguments.TryGetValue(CommandLineArguments.Temporary, out string temporary) && temporary == "true";
                return new OpenTemplateStartupCommand(Window, templatePath, isTemporary);
            }

            // Also reached when every value is empty, as with a lone "-template:".
            return new NewDocumentStartupCommand(Window);
        }
    }
}
