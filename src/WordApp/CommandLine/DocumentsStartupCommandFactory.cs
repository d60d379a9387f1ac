using MiraLor;
using MiraLor.CommandLine.Commands;
using Prism.Events;

namespace WordApp.CommandLine
{
    /// <summary>
    /// Picks what the word processor does at start from its command line: the suite's choice
    /// (recover a document, open the file, open the template, or start a new document), see
    /// StartupCommandFactory.
    /// </summary>
    public class DocumentsStartupCommandFactory : StartupCommandFactory
    {
        public DocumentsStartupCommandFactory(MSWindow window, IEventAggregator messenger)
            : base(window, messenger)
        {
        }
    }
}
