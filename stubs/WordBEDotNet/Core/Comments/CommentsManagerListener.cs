// Stands in for the native document engine: the callbacks of the comments manager.
using System;
using System.Collections.Generic;

namespace quarefen.wordbe
{
    /// <summary>
    /// Told by <see cref="WBECommentsManager"/> how its threads change (a thread is a comment and
    /// its replies, in document order); it raises one event per kind of change. Thread and reply
    /// indexes are positions in the manager's list of threads.
    /// </summary>
    public partial class CommentsManagerListener : EngineObject
    {
        /// <summary>
        /// A thread: the id of its first comment, where it is anchored and the ids of its replies.
        /// </summary>
        public class CommentThreadInfo
        {
            public CommentThreadInfo(int id, int pageIndex, double y, IList<int> replies)
            {
                Id = id;
                PageIndex = pageIndex;
                Y = y;
                Replies = new List<int>(replies);
            }

            public int Id { get; }

            /// <summary>The page of the comment's anchor.</summary>
            public int PageIndex { get; }

            /// <summary>The anchor's distance from the top of its page, in twips.</summary>
            public double Y { get; }

            public IList<int> Replies { get; }
        }

        public event Action<int, CommentThreadInfo> ThreadAdded;

        /// <summary>thread index, thread id, page index</summary>
        public event Action<int, int, int> ThreadRemoved;

        /// <summary>from index, to index</summary>
        public event Action<int, int> ThreadMoved;

        /// <summary>thread index, new info, old info</summary>
        public event Action<int, CommentThreadInfo, CommentThreadInfo> ThreadPositionChanged;

        public event Action<int> ThreadContentChanged;

        /// <summary>thread index, reply index, reply id</summary>
        public event Action<int, int, int> ReplyAdded;

        /// <summary>thread index, reply index</summary>
        public event Action<int, int> ReplyRemoved;

        /// <summary>thread index, reply index</summary>
        public event Action<int, int> ReplyContentChanged;

        internal void OnThreadAdded(int index, CommentThreadInfo info)
        {
            ThreadAdded?.Invoke(index, info);
        }

        internal void OnThreadRemoved(int index, int id, int pageIndex)
        {
            ThreadRemoved?.Invoke(index, id, pageIndex);
        }

        internal void OnThreadMoved(int from, int to)
        {
            ThreadMoved?.Invoke(from, to);
        }

        internal void OnThreadPositionChanged(int index, CommentThreadInfo info, CommentThreadInfo old)
        {
            ThreadPositionChanged?.Invoke(index, info, old);
        }

        internal void OnThreadContentChanged(int index)
        {
            ThreadContentChanged?.Invoke(index);
        }

        internal void OnReplyAdded(int threadIndex, int replyIndex, int replyId)
        {
            ReplyAdded?.Invoke(threadIndex, replyIndex, replyId);
        }

        internal void OnReplyRemoved(int threadIndex, int replyIndex)
        {
            ReplyRemoved?.Invoke(threadIndex, replyIndex);
        }

        internal void OnReplyContentChanged(int threadIndex, int replyIndex)
        {
            ReplyContentChanged?.Invoke(threadIndex, replyIndex);
        }
    }
}
