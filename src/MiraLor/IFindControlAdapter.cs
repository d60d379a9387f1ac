using System.Threading.Tasks;

namespace MiraLor
{
    /// <summary>
    /// The document side of the find controls: runs a search for the pattern the view model holds and reports
    /// whether searching is possible at all.
    /// </summary>
    public interface IFindControlAdapter
    {
        /// <summary>
        /// False while the document cannot be searched (loading, or another operation blocks it).
        /// </summary>
        bool CanFind { get; }

        event CanFindChanged CanFindChanged;

        /// <summary>
        /// Searches forward; the task ends when the search reports back. Null when there is nothing to search.
        /// </summary>
        Task FindNext();

        /// <summary>
        /// Searches backward; same contract as <see cref="FindNext"/>.
        /// </summary>
        Task FindPrev();

        /// <summary>
        /// Stops the search that is running.
        /// </summary>
        void CancelFind();
    }
}
