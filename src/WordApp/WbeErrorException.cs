/*
 * An exception that turns a document error code into a message id and passes that id, with the
 * application's resources, to ErrorWithMessageException.
 */
using System.Windows;
using quarefen.wordbe;
using MiraLor;
using MiraLor.Utils;

namespace WordApp
{
    class WbeErrorException : ErrorWithMessageException
    {
        static string GetMessageIdForError(WBEDocumentError error)
        {
            // Only four codes have their own message; every other value, including unlisted ones,
            // falls back to UnsupportedFormatError.
            switch (error)
            {
                case WBEDocumentError.accessDenied:
                    return "AccessDeniedError";
                case WBEDocumentError.outOfMemory:
                    return "OutOfMemoryError";
                case WBEDocumentError.outOfStorage:
                    return "OutOfStorageError";
                case WBEDocumentError.strictXMLError:
                    return "StrictXMLError";
                default:
                    return "UnsupportedFormatError";
            }
        }

        public WbeErrorException(WBEDocumentError error)
            : base(MSApplication.Current.Resources, GetMessageIdForError(error))
        {
        }
    }
}
