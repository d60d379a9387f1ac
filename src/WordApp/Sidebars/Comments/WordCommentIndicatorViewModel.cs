using System.Collections.Generic;
using MiraLor;

namespace WordApp.Sidebars.Comments
{
    /// <summary>
    /// A comment mark in the margin of a page: the threads whose anchors lie at about the same
    /// height. Top is the height on the page in device-independent units at 100% zoom; indicators
    /// close to each other at the current zoom are merged by appending their comment ids.
    /// </summary>
    public class WordCommentIndicatorViewModel : ViewModelBase
    {
        private readonly List<int> _commentIds;

        public WordCommentIndicatorViewModel(double top, IEnumerable<int> commentIds)
        {
            Top = top;
            _commentIds = new List<int>(commentIds);
        }

        public double Top { get; }

        /// <summary>The ids of the comment threads this mark stands for, top first.</summary>
        public IReadOnlyList<int> CommentIds => _commentIds;

        /// <summary>The number of threads this mark stands for.</summary>
        public int Count => _commentIds.Count;

        /// <summary>
        /// A copy with its own list of ids, so that appending to it leaves this one as it is.
        /// </summary>
        public WordCommentIndicatorViewModel Clone()
        {
            return new WordCommentIndicatorViewModel(Top, _commentIds);
        }

        public void AppendCommentIds(IEnumerable<int> commentIds)
        {
            _commentIds.AddRange(commentIds);
            NotifyPropertyChanged(nameof(CommentIds));
            NotifyPropertyChanged(nameof(Count));
        }
    }
}
