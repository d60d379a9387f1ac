// Stands in for the native document engine: an engine operation that failed.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// Thrown by an engine operation that failed; tells why.
    /// </summary>
    public partial class WBEException : Exception
    {
        private readonly WBEDocumentError _error;

        internal WBEException(WBEDocumentError error, string message = null) : base(message ?? error.ToString())
        {
            _error = error;
        }

        public WBEDocumentError error()
        {
            return _error;
        }
    }
}
