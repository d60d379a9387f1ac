// Stands in for the native document engine: its RTF, reduced to the text of the paragraphs.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace quarefen.wordbe.Model
{
    internal sealed partial class TextDocument
    {
        /// <summary>
        /// The paragraphs as an RTF document (text only, one \par per paragraph), so that what
        /// reads RTF (the save as HTML, other programs) can read the file.
        /// </summary>
        internal static string ToRtf(IEnumerable<string> paragraphs)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Calibri;}}\f0\fs22 ");
            bool first = true;
            foreach (string paragraph in paragraphs)
            {
                rtf.Append(first ? string.Empty : "\\par\r\n");
                first = false;
                foreach (char c in paragraph)
                {
                    if (c == '\\' || c == '{' || c == '}')
                    {
                        rtf.Append('\\').Append(c);
                    }
                    else if (c > 127)
                    {
                        rtf.Append("\\u").Append(((int)(short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                    }
                    else
                    {
                        rtf.Append(c);
                    }
                }
            }
            return rtf.Append('}').ToString();
        }

        /// <summary>
        /// The text of an RTF document, paragraphs separated by "\r\n": groups that hold no text
        /// (font and colour tables, styles, information, "\*" destinations) are left out, and so
        /// are the control words other than \par, \line, \tab and the character escapes.
        /// </summary>
        internal static string FromRtf(string rtf)
        {
            var text = new StringBuilder();
            var skipped = new Stack<bool>();
            bool skipping = false;
            int skipAfterUnicode = 0;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{')
                {
                    skipped.Push(skipping);
                    skipping = skipping || StartsDestination(rtf, i + 1);
                }
                else if (c == '}')
                {
                    skipping = skipped.Count > 0 && skipped.Pop();
                }
                else if (c == '\\' && i + 1 < rtf.Length)
                {
                    char next = rtf[i + 1];
                    if (!char.IsLetter(next))
                    {
                        i++;
                        if (next == '\'' && i + 2 < rtf.Length)
                        {
                            Add(text, skipping, ref skipAfterUnicode, Encoding.GetEncoding(1252).GetChars(new[] { byte.Parse(rtf.Substring(i + 1, 2), NumberStyles.HexNumber) })[0]);
                            i += 2;
                        }
                        else if (next == '\\' || next == '{' || next == '}')
                        {
                            Add(text, skipping, ref skipAfterUnicode, next);
                        }
                        continue;
                    }
                    int start = ++i;
                    while (i < rtf.Length && char.IsLetter(rtf[i]))
                    {
                        i++;
                    }
                    string word = rtf.Substring(start, i - start);
                    int numberStart = i;
                    while (i < rtf.Length && (char.IsDigit(rtf[i]) || (rtf[i] == '-' && i == numberStart)))
                    {
                        i++;
                    }
                    string number = rtf.Substring(numberStart, i - numberStart);
                    if (i >= rtf.Length || rtf[i] != ' ')
                    {
                        i--;
                    }
                    if (!skipping)
                    {
                        switch (word)
                        {
                            case "par":
                                text.Append("\r\n");
                                break;
                            case "line":
                                text.Append('\n');
                                break;
                            case "tab":
                                text.Append('\t');
                                break;
                            case "u":
                                text.Append((char)short.Parse(number, CultureInfo.InvariantCulture));
                                skipAfterUnicode = 1;
                                break;
                        }
                    }
                }
                else if (c != '\r' && c != '\n')
                {
                    Add(text, skipping, ref skipAfterUnicode, c);
                }
            }
            return text.ToString();
        }

        private static void Add(StringBuilder text, bool skipping, ref int skipAfterUnicode, char c)
        {
            if (skipAfterUnicode > 0)
            {
                skipAfterUnicode--;
            }
            else if (!skipping)
            {
                text.Append(c);
            }
        }

        private static bool StartsDestination(string rtf, int index)
        {
            foreach (string destination in new[] { @"\*", @"\fonttbl", @"\colortbl", @"\stylesheet", @"\info", @"\listtable", @"\listoverridetable", @"\pict", @"\header", @"\footer" })
            {
                if (string.CompareOrdinal(rtf, index, destination, 0, destination.Length) == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
