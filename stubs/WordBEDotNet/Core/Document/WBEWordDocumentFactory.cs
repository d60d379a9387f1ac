// Stands in for the native document engine: creating, loading and recovering documents.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Makes documents. The stand-in reads and writes plain text only: a file is loaded as one
    /// paragraph per line whatever its extension.
    /// </summary>
    public static partial class WBEWordDocumentFactory
    {
        /// <summary>
        /// A new empty document, with the defaults saved in the defaults file over the built-in ones.
        /// </summary>
        public static WBEWordDocument newDocument(string tempFolder, string defaultsPath, int languageCode)
        {
            Defaults.Load(defaultsPath);
            WBEWordDocument document = new WBEWordDocument(new TextDocument());
            document.LanguageCode = languageCode;
            document.LoadedOk = true;
            document.KeepWorkingCopy(tempFolder);
            return document;
        }

        /// <summary>
        /// The format of a file by its extension; a missing file is UNSUPPORTED and one that can
        /// not be read ACCESS_DENIED.
        /// </summary>
        public static Format recognizeFileFormat(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return Format.UNSUPPORTED;
            }
            try
            {
                using (System.IO.File.OpenRead(path))
                {
                }
            }
            catch (UnauthorizedAccessException)
            {
                return Format.ACCESS_DENIED;
            }
            catch (IOException)
            {
                return Format.ACCESS_DENIED;
            }
            switch (System.IO.Path.GetExtension(path).ToLowerInvariant())
            {
                case ".docx":
                case ".dotx":
                case ".docm":
                case ".dotm":
                    return Format.DOCX;
                case ".doc":
                case ".dot":
                    return Format.DOC;
                case ".rtf":
                    return Format.RTF;
                case ".odt":
                case ".ott":
                    return Format.ODT;
                default:
                    return Format.PLAIN_TEXT;
            }
        }

        /// <summary>
        /// The charset of a text file: certain (confidence 100) with a byte order mark or valid
        /// UTF-8, a guess (the system code page, confidence 50) otherwise.
        /// </summary>
        public static CharsetRecognizer.CharsetInfo recognizeTxtCharsetInfo(string path)
        {
            byte[] bytes = System.IO.File.ReadAllBytes(path);
            if (bytes.Length >= 2 && bytes[0] == 0xFF && bytes[1] == 0xFE)
            {
                return new CharsetRecognizer.CharsetInfo("UTF-16LE", 100);
            }
            if (bytes.Length >= 2 && bytes[0] == 0xFE && bytes[1] == 0xFF)
            {
                return new CharsetRecognizer.CharsetInfo("UTF-16BE", 100);
            }
            try
            {
                new UTF8Encoding(false, true).GetString(bytes);
                return new CharsetRecognizer.CharsetInfo("UTF-8", 100);
            }
            catch (DecoderFallbackException)
            {
                return new CharsetRecognizer.CharsetInfo(Encoding.Default.WebName, 50);
            }
        }

        /// <summary>
        /// Starts loading a file and answers the document at once; the listener hears the end of
        /// the load (onSuccess, or onError with what failed).
        /// </summary>
        public static WBEWordDocument loadDocumentAsync(string path, Format format, string encoding, string tempDir, WBEDocumentLoaderListener listener,
            CollabModelVersions collabModelVersion, string defaultsPath, ISystemCharsetConverter charsetConverter)
        {
            Defaults.Load(defaultsPath);
            WBEWordDocument document = new WBEWordDocument(new TextDocument());
            document.KeepWorkingCopy(tempDir);
            document.Loading = Task.Run(() => document.Load(path, EncodingOf(encoding), listener));
            return document;
        }

        /// <summary>
        /// Recovers a document from the working copy an earlier session kept in tempDir: its text
        /// becomes the modified document of the file at path (null for a new document), whose
        /// working copy is kept there from then on.
        /// </summary>
        public static WBEWordDocument recoverDocumentAsync(string path, string tempDir, WBEDocumentLoaderListener listener)
        {
            WBEWordDocument document = new WBEWordDocument(new TextDocument());
            document.Loading = Task.Run(() => document.Load(System.IO.Path.Combine(tempDir, WBEWordDocument.WorkingCopyFileName), null, listener, () =>
            {
                document.Model.FilePath = path;
                document.Model.Modified = true;
                document.KeepWorkingCopy(tempDir);
            }));
            return document;
        }

        public static void shutdownWBE()
        {
        }

        internal static Encoding EncodingOf(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            try
            {
                return Encoding.GetEncoding(name);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
