/*
 * Builds one case-insensitive dictionary in a single pass over the arguments. Parse sorts each
 * argument into one of four cases: a value awaited by the previous name, a protocol link, an
 * option, or a plain argument. It hands a link's body to ParseProtocolLink, which writes into the
 * same dictionary. A later value for a name replaces an earlier one, except that a plain argument
 * never replaces a file already set.
 */
using System;
using System.Collections.Generic;

namespace MiraLor.CommandLine
{
    /// <summary>
    /// Reads an application's command line into named values: "-name" gives "true", "-name:value"
    /// and "-name value" for a name that takes a value give the value, and the first plain
    /// argument is the "file". A link of the application's protocol, such as
    /// "protocol:open?file=C%3A%5Ca.docx", gives its action as "action" and its query's pairs.
    /// </summary>
    public static class CommandLineArguments
    {
        public const string File = "file";
        public const string Template = "template";
        public const string Temporary = "temporary";
        public const string New = "new";
        public const string Recover = "recover";
        public const string Action = "action";

        /// <summary>
        /// The names whose value follows as the next argument.
        /// </summary>
        private static readonly HashSet<string> NamesWithValue = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { Template, Recover };

        public static Dictionary<string, string> Parse(IEnumerable<string> arguments, string protocolName)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string pendingName = null;

            // A null argument list gives an empty dictionary.
            foreach (string argument in arguments ?? new string[0])
            {
                // Empty arguments are skipped even while a name waits for its value, so that name
                // takes the next non-empty argument.
                if (string.IsNullOrEmpty(argument))
                {
                    continue;
                }

                // The awaited value is taken as is, even when it starts with '-': "-template -new"
                // gives template "-new". A name at the very end never gets stored.
                if (pendingName != null)
                {
                    result[pendingName] = argument;
                    pendingName = null;
                }
                else if (!string.IsNullOrEmpty(protocolName) && argument.StartsWith(protocolName + ":", StringComparison.OrdinalIgnoreCase))
                {
                    ParseProtocolLink(argument.Substring(protocolName.Length + 1), result);
                }
                else if (argument.Length > 1 && argument[0] == '-')
                {
                    // Any number of dashes is trimmed, so "--new" is the same as "-new".
                    string option = argument.TrimStart('-');
                    // The first ':' or '=' splits, so "-recover:C:\r" gives recover "C:\r". A
                    // separator at index 0 gives no name, and the whole option is then stored as a
                    // flag.
                    int separator = option.IndexOfAny(new[] { ':', '=' });
                    if (separator > 0)
                    {
                        result[option.Substring(0, separator)] = option.Substring(separator + 1);
                    }
                    else if (NamesWithValue.Contains(option))
                    {
                        pendingName = option;
                    }
                    else
                    {
                        result[option] = "true";
                    }
                }
                else if (!result.ContainsKey(File))
                {
                    result[File] = argument;
                }
            }

            return result;
        }

        private static void ParseProtocolLink(string link, Dictionary<string, string> result)
        {
            // Leading slashes and the slashes before '?' are dropped, so "//open/?x=1" gives
            // action "open".
            string body = link.TrimStart('/');
            int queryStart = body.IndexOf('?');
            string action = (queryStart >= 0 ? body.Substring(0, queryStart) : body).TrimEnd('/');
            if (!string.IsNullOrEmpty(action))
            {
                result[Action] = Uri.UnescapeDataString(action);
            }

            if (queryStart < 0)
            {
                return;
            }

            // '+' becomes a space before unescaping, so a literal plus must arrive as %2B. A pair
            // without '=' gives "true". Pairs are written after the action and can replace it or
            // any earlier value.
            foreach (string pair in body.Substring(queryStart + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string name = Uri.UnescapeDataString((equals >= 0 ? pair.Substring(0, equals) : pair).Replace('+', ' '));
                string value = equals >= 0 ? Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' ')) : "true";
                result[name] = value;
            }
        }
    }
}
