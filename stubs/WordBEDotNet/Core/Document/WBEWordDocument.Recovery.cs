// Stands in for the native document engine: the working copy of an open document, kept in the
// temporary folder the document was made with, from which a later session recovers it.
using System;
using System.IO;
using System.Linq;

namespace quarefen.wordbe
{
    public partial class WBEWordDocument
    {
        /// <summary>
        /// The working copy's files in the folder: the text, one line per paragraph, and the path
        /// of the document's file (none for a new document, or one opened from a template).
        /// RecoveryFilesManager reads them.
        /// </summary>
        internal const string WorkingCopyFileName = "document.txt";
        internal const string FilePathFileName = "document.path";

        private string _workingCopyFolder;
        private bool _savedToFile;

        private static readonly string[] TemplateExtensions = { ".dotx", ".dotm", ".dot", ".ott" };

        /// <summary>
        /// Rewrites the working copy in the folder (when there is one) after every change of the
        /// document while it has unsaved changes, until the document closes.
        /// </summary>
        internal void KeepWorkingCopy(string folder)
        {
            if (Directory.Exists(folder))
            {
                _workingCopyFolder = folder;
                Model.Changed += (sender, args) => WriteWorkingCopy();
            }
        }

        private void WriteWorkingCopy()
        {
            string folder = _workingCopyFolder;
            if (folder == null)
            {
                return;
            }
            try
            {
                // A document with no unsaved changes has nothing to recover.
                string copy = System.IO.Path.Combine(folder, WorkingCopyFileName);
                if (Model.Modified)
                {
                    System.IO.File.WriteAllText(copy, string.Join(Environment.NewLine, Model.Main.Paragraphs.Select(p => p.Text)));
                }
                else
                {
                    System.IO.File.Delete(copy);
                }
                // A document opened from a template is a new document until it is saved.
                if (Model.FilePath != null && (_savedToFile || !TemplateExtensions.Contains(System.IO.Path.GetExtension(Model.FilePath).ToLowerInvariant())))
                {
                    System.IO.File.WriteAllText(System.IO.Path.Combine(folder, FilePathFileName), Model.FilePath);
                }
            }
            catch (IOException exception)
            {
                WordBEDotNet.Log("working copy not written: " + exception.Message);
            }
        }
    }
}
