// Stands in for the native document engine: the auto-corrections made while typing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// When a word ends (a space, punctuation or a new paragraph is typed) the rules the program
    /// turned on correct it: the first letter of a sentence is capitalized, TWo INitial CApitals
    /// are corrected; a straight quote typed becomes a typographic one; a web address becomes a
    /// hyperlink; "1.", "*" or "-" and a space at a paragraph's start become a numbered or bulleted
    /// list. Each correction is kept (for its button) until the cursor leaves it.
    /// </summary>
    public partial class EditorView
    {
        private readonly List<AppliedCorrection> _corrections = new List<AppliedCorrection>();

        private static readonly Regex WebAddress = new Regex(@"^((https?|ftp)://|www\.)\S+?(?=[.,;:!?)]*$)", RegexOptions.IgnoreCase);

        public List<AppliedCorrection> getAppliedCorrections()
        {
            _corrections.RemoveAll(c => c.Start > Active || c.Start + c.Corrected.Length + 1 < Active - 1);
            return _corrections.ToList();
        }

        private bool RuleOn(AutoCorrectRulesID rule)
        {
            AutoCorrectRuleUpdateInfo info = DocumentOwner?.AutoCorrectRules.LastOrDefault(r => r.RuleId == rule);
            return info != null && info.Enabled;
        }

        /// <summary>
        /// Corrects after typed text (one undo step with it); answers whether it corrected.
        /// </summary>
        private bool AutoCorrectAfterTyping(string typed)
        {
            if (string.IsNullOrEmpty(typed) || typed.Length != 1)
            {
                return false;
            }
            char c = typed[0];
            if ((c == '"' || c == '\'') && RuleOn(AutoCorrectRulesID.smartQuotes))
            {
                int at = Active - 1;
                bool opening = at == 0 || char.IsWhiteSpace(Story.Text[at - 1]) || Story.Text[at - 1] == Story.ParagraphMark || "([{".IndexOf(Story.Text[at - 1]) >= 0;
                string curly = c == '"' ? (opening ? "\u201C" : "\u201D") : (opening ? "\u2018" : "\u2019");
                return Correct(AutoCorrectRulesID.smartQuotes, at, typed, curly);
            }
            if (!(char.IsWhiteSpace(c) || char.IsPunctuation(c) || c == '\r' || c == '\n'))
            {
                return false;
            }
            int end = Active - 1;
            int start = end;
            string text = Story.Text;
            int paragraphStart = Story.ParagraphStart(Story.ParagraphIndexAt(end));
            string marker = text.Substring(paragraphStart, end - paragraphStart);
            if (c == ' ' && (marker == "1." ? RuleOn(AutoCorrectRulesID.automaticNumbering) : (marker == "*" || marker == "-") && RuleOn(AutoCorrectRulesID.automaticBullets)))
            {
                return Correct(marker == "1." ? AutoCorrectRulesID.automaticNumbering : AutoCorrectRulesID.automaticBullets, paragraphStart, marker + c, "");
            }
            int linkStart = end;
            while (linkStart > 0 && !char.IsWhiteSpace(text[linkStart - 1]))
            {
                linkStart--;
            }
            Match link = WebAddress.Match(text.Substring(linkStart, end - linkStart));
            if (char.IsWhiteSpace(c) && link.Success && LinkAt(linkStart) == null && RuleOn(AutoCorrectRulesID.recognizeHyperlink))
            {
                return Correct(AutoCorrectRulesID.recognizeHyperlink, linkStart, link.Value, link.Value);
            }
            while (start > 0 && char.IsLetter(text[start - 1]))
            {
                start--;
            }
            if (end - start < 1)
            {
                return false;
            }
            string word = text.Substring(start, end - start);
            if (RuleOn(AutoCorrectRulesID.correctTWoINitialCApitals) && word.Length > 2 && char.IsUpper(word[0]) && char.IsUpper(word[1])
                && word.Skip(2).All(char.IsLower))
            {
                return Correct(AutoCorrectRulesID.correctTWoINitialCApitals, start, word, word.Substring(0, 1) + char.ToLower(word[1]) + word.Substring(2));
            }
            if (RuleOn(AutoCorrectRulesID.capitalizeFirstLetterOfSentence) && char.IsLower(word[0]) && StartsSentence(start))
            {
                return Correct(AutoCorrectRulesID.capitalizeFirstLetterOfSentence, start, word, char.ToUpper(word[0]) + word.Substring(1));
            }
            return false;
        }

        /// <summary>
        /// True when only spaces lie between a position and the start of its paragraph or the
        /// end of a sentence (. ! ?).
        /// </summary>
        private bool StartsSentence(int pos)
        {
            string text = Story.Text;
            int at = pos - 1;
            while (at >= 0 && text[at] == ' ')
            {
                at--;
            }
            return at < 0 || text[at] == Story.ParagraphMark || ((text[at] == '.' || text[at] == '!' || text[at] == '?') && at < pos - 1);
        }

        private bool Correct(AutoCorrectRulesID rule, int start, string original, string corrected)
        {
            int active = Active;
            ReplaceRange(start, start + original.Length, corrected);
            Select(active + corrected.Length - original.Length, active + corrected.Length - original.Length);
            _corrections.RemoveAll(c => c.Start == start);
            _corrections.Add(new AppliedCorrection(this, rule, start, original, corrected));
            FormatCorrection(_corrections.Last(), true);
            return true;
        }

        /// <summary>
        /// Puts on (or takes off) what a correction formats: the hyperlink over its address, the
        /// list of its paragraph.
        /// </summary>
        private void FormatCorrection(AppliedCorrection correction, bool on)
        {
            int start = correction.Start;
            int end = start + correction.Corrected.Length;
            if (correction.Rule == AutoCorrectRulesID.recognizeHyperlink)
            {
                string address = (correction.Corrected.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "http://" : "") + correction.Corrected;
                Document.ApplySpan(Story, start, end, HyperlinkProperty, on ? address : null);
                Document.ApplySpan(Story, start, end, "underline", on ? (object)1 : null);
                Document.ApplySpan(Story, start, end, "fontColor2", on ? new EditColor("hlink", EditColor.NOT_SET_TINT_SHADE, EditColor.NOT_SET_TINT_SHADE) : null);
            }
            else if (correction.Rule == AutoCorrectRulesID.automaticNumbering || correction.Rule == AutoCorrectRulesID.automaticBullets)
            {
                if (on)
                {
                    SetList(AddListDefinition(correction.Rule == AutoCorrectRulesID.automaticNumbering ? getDefaultSingleLevelListEditor() : getDefaultBulletListEditor()), 0);
                    return;
                }
                foreach (string name in new[] { "listId", "listLevel", "bulletsAndNumbering" })
                {
                    Document.ApplyParagraph(Story, start, start, name, null);
                }
            }
        }
    }
}
