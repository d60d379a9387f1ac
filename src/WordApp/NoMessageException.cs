/*
 * An ErrorWithMessageException built with an empty message and no other state.
 */
using MiraLor;

namespace WordApp
{
    class NoMessageException : ErrorWithMessageException
    {
        public NoMessageException() : base(string.Empty) { }
    }
}
