using System.Threading.Tasks;

namespace MiraLor
{
    /// <summary>
    /// The document side of the replace control. A replace adapter also finds, since every replace starts
    /// with a search.
    /// </summary>
    public interface IReplaceControlAdapter : IFindControlAdapter
    {
        /// <summary>
        /// False while the document (or the last match) cannot be edited.
        /// </summary>
        bool CanReplace { get; }

        event CanReplaceChanged CanReplaceChanged;

        /// <summary>
        /// Replaces the current match and moves to the next one. Null when there is nothing to search.
        /// </summary>
        Task ReplaceNext();

        /// <summary>
        /// Replaces every match. Null when there is nothing to search.
        /// </summary>
        Task ReplaceAll();
    }
}
