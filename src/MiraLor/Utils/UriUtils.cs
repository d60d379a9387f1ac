using System;
using System.Diagnostics;
using System.Linq;
using QuareFen.Logging;

namespace MiraLor.Utils
{
    public static class UriUtils
    {
        private static readonly string[] WebSchemes = { Uri.UriSchemeHttp, Uri.UriSchemeHttps, Uri.UriSchemeMailto, Uri.UriSchemeFtp };

        /// <summary>
        /// Opens the address with the program the system associates with it. With webOnly (as for
        /// a link in a document), only web and mail addresses are opened, and an address without a
        /// scheme ("www.example.com") is taken as http; anything else (a program, a local file) is
        /// refused. Returns whether the address was handed to the system.
        /// </summary>
        public static bool Open(string uri, bool webOnly)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                return false;
            }

            string target = uri.Trim();
            if (webOnly)
            {
                if (!Uri.TryCreate(target, UriKind.Absolute, out Uri parsed) || parsed.IsFile)
                {
                    Uri.TryCreate(Uri.UriSchemeHttp + "://" + target, UriKind.Absolute, out parsed);
                }

                if (parsed == null || !WebSchemes.Contains(parsed.Scheme))
                {
                    Log.WriteRelease("UriUtils", "Not opened, not a web address: {0}", uri);
                    return false;
                }

                target = parsed.AbsoluteUri;
            }

            try
            {
                Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
                return true;
            }
            catch (Exception e)
            {
                Log.WriteError("UriUtils", "Could not open {0}: {1}", uri, e.Message);
                return false;
            }
        }
    }
}
