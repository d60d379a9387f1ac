// Stand-in for the online image search: one picture chosen in the online gallery, downloaded to a
// local file. The stand-in never returns any, since nothing is searched or downloaded here.
using System;
using System.IO;

namespace OnlineImageSearch
{
    public class ImageResult : IDisposable
    {
        public ImageResult(string path, string mime)
        {
            Path = path;
            MIME = mime;
        }

        /// <summary>
        /// The local file the picture was downloaded to.
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// The picture's MIME type, such as image/png.
        /// </summary>
        public string MIME { get; }

        /// <summary>
        /// Deletes the downloaded file.
        /// </summary>
        public void Dispose()
        {
            if (!string.IsNullOrEmpty(Path) && File.Exists(Path))
            {
                File.Delete(Path);
            }
        }
    }
}
