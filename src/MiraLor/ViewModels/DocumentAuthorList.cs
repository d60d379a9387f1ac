using System.Collections.Generic;
using System.Collections.ObjectModel;
using QuareFen.Logic.Managers;

namespace MiraLor.ViewModels
{
    /// <summary>
    /// The authors of a document's comments and changes, and the author the user writes as now.
    /// </summary>
    public class DocumentAuthorList : ObservableCollection<string>, ICurrentAuthorProvider
    {
        private readonly OfficeDocumentViewModel document;

        public DocumentAuthorList(OfficeDocumentViewModel document)
        {
            this.document = document;
        }

        public string CurrentAuthor => document.CurrentAuthor;

        /// <summary>
        /// Replaces the names with the given ones, in their order, without duplicates.
        /// </summary>
        internal void Reset(IEnumerable<string> names)
        {
            Clear();
            foreach (string name in names ?? new string[0])
            {
                if (!string.IsNullOrEmpty(name) && !Contains(name))
                {
                    Add(name);
                }
            }
        }
    }
}
