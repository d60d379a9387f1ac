// Stands in for the native document engine: page colour, headers and footers, notes, page numbers, corrections and other editor view settings.
using System;
using System.Linq;
using System.Threading;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// The mark a page number field stands as in a header or footer.
        /// </summary>
        internal const char PageNumberChar = '\uE003';

        /// <summary>
        /// The mark of a note's reference in the main text.
        /// </summary>
        internal const char NoteReferenceChar = '\uE004';

        private int _nextOperationSleep;

        // The page colour: a document property.

        public bool hasBackgroundColor()
        {
            return Document.Props.Get<EditColor>("backgroundColor") != null;
        }

        /// <summary>
        /// The page colour as ARGB: white when the document has none, the RGB colour, or the
        /// theme colour it names.
        /// </summary>
        public int getBackgroundColor()
        {
            EditColor color = Document.Props.Get<EditColor>("backgroundColor");
            if (color == null)
            {
                return unchecked((int)0xFFFFFFFF);
            }
            if (color.getType() == EditColor.ColorType.Theme)
            {
                return new WBEDocumentTheme(Document).getThemeRGBColor(color.getColorName(), color.getShade(), color.getTint());
            }
            return color.getType() == EditColor.ColorType.RGB ? color.Argb : unchecked((int)0xFFFFFFFF);
        }

        /// <summary>
        /// The page colour as the colour picker holds it (no value when there is none).
        /// </summary>
        public EditColorOptionalProperty getBackgroundColor2()
        {
            EditColorOptionalProperty property = new EditColorOptionalProperty();
            EditColor color = Document.Props.Get<EditColor>("backgroundColor");
            if (color != null)
            {
                property.setValue(color);
            }
            return property;
        }

        /// <summary>
        /// Sets the page colour; no colour (or automatic) takes it away.
        /// </summary>
        public void setBackgroundColor(EditColor color)
        {
            bool none = color == null || color.getType() == EditColor.ColorType.NONE || color.getType() == EditColor.ColorType.auto;
            Change("PageColor", () => Document.Props.Set("backgroundColor", none ? null : color));
        }

        // Headers and footers.

        public void toggleFirstPageHeaderFooter(int pageTextPosition, bool differentFirstPage)
        {
            Change("HeaderFooter", () => Document.SectionOf(Story.Clamp(pageTextPosition)).Props.Set("titlePage", differentFirstPage ? null : (object)true));
        }

        public void toggleDifferentEvenOddPagesInDocument()
        {
            bool on = Document.Props.Get("evenAndOddHeaders", false);
            Change("HeaderFooter", () => Document.Props.Set("evenAndOddHeaders", on ? null : (object)true));
        }

        /// <summary>
        /// Links a section's header (or footer) of a type to the previous section's of that type,
        /// or unlinks it (it then gets a copy of the one it showed).
        /// </summary>
        public void toggleHeaderFooterLinkToPrevious(int pageTextPosition, HeaderFooterType type, bool isLinkedToPrevious, bool forHeader)
        {
            Change("HeaderFooter", () =>
            {
                int si = Document.Sections.IndexOf(Document.SectionOf(Story.Clamp(pageTextPosition)));
                Section section = Document.Sections[si];
                section.Props.Set((forHeader ? "headerLinked" : "footerLinked") + type, !isLinkedToPrevious);
                if (si > 0 && isLinkedToPrevious)
                {
                    (forHeader ? section.Headers : section.Footers)[(int)type] = Document.HeaderFooterStories(si - 1, forHeader, type)[(int)type]?.Clone();
                }
            });
        }

        /// <summary>
        /// Sets where a section's header starts and its footer ends (twips from the page's top
        /// and bottom).
        /// </summary>
        public void changeHeaderAndFooterSizeTo(int pageTextPosition, int headerPosition, int footerPosition)
        {
            Change("HeaderFooterSize", () =>
            {
                Section section = Document.SectionOf(Story.Clamp(pageTextPosition));
                section.Props.Set("headerDistance", Math.Max(0, headerPosition));
                section.Props.Set("footerDistance", Math.Max(0, footerPosition));
            });
        }

        // Notes.

        public int insertFootnote()
        {
            return InsertNote(false);
        }

        public int insertEndnote()
        {
            return InsertNote(true);
        }

        /// <summary>
        /// Puts a note reference at the cursor and gives it an empty note; answers where the
        /// reference is.
        /// </summary>
        private int InsertNote(bool endnote)
        {
            if (!IsMain)
            {
                return -1;
            }
            int position = SelectionEnd;
            Change(endnote ? "Endnote" : "Footnote", () =>
            {
                Select(position, position);
                Document.InsertText(Story, position, NoteReferenceChar.ToString());
                Presentation?.NotifyTextInserted(position, 1);
                Document.ApplySpan(Story, position, position + 1, "superscript", true);
                Document.Notes.Add(new NoteRecord { Id = Document.NextId(), Endnote = endnote, Start = position, End = position + 1 });
                Select(position + 1, position + 1);
            });
            return position;
        }

        // Page numbers.

        public bool isCursorNearPageNumber(Cursor cursor)
        {
            int pos = cursor?.getTextPos() ?? Active;
            string text = Story.Text;
            return (pos < text.Length && text[pos] == PageNumberChar) || (pos > 0 && pos - 1 < text.Length && text[pos - 1] == PageNumberChar);
        }

        public void removePageNumberAtCursor(Cursor cursor)
        {
            int pos = cursor?.getTextPos() ?? Active;
            string text = Story.Text;
            int at = pos < text.Length && text[pos] == PageNumberChar ? pos : pos > 0 && text[pos - 1] == PageNumberChar ? pos - 1 : -1;
            if (at >= 0)
            {
                Change("RemovePageNumber", () =>
                {
                    Document.DeleteText(Story, at, at + 1);
                    Presentation?.NotifyTextDeleted(at, 1);
                    Select(at, at);
                });
            }
        }

        // Auto-corrections.

        public void undoCorrection(AppliedCorrection correction)
        {
            ReplaceCorrection(correction, true);
        }

        public void redoCorrection(AppliedCorrection correction)
        {
            ReplaceCorrection(correction, false);
        }

        private void ReplaceCorrection(AppliedCorrection correction, bool undo)
        {
            if (correction == null || correction.Undone != !undo)
            {
                return;
            }
            string now = undo ? correction.Corrected : correction.Original;
            string then = undo ? correction.Original : correction.Corrected;
            if (Story.GetText(correction.Start, correction.Start + now.Length) != now)
            {
                return;
            }
            Change(undo ? "UndoCorrection" : "RedoCorrection", () =>
            {
                ReplaceRange(correction.Start, correction.Start + now.Length, then);
                FormatCorrection(correction, !undo);
                correction.Undone = undo;
            });
        }

        // Track changes.

        public void toggleTracking()
        {
            Document.TrackChanges = !Document.TrackChanges;
            DocumentOwner?.NotifyChange(ChangeType.TrackingStateChanged);
        }

        /// <summary>
        /// Editing shows the changes it makes only when all markup shows: other views switch to
        /// it first.
        /// </summary>
        public bool needsToSwitchToEntireTextOnEdit()
        {
            WBEWordDocument owner = DocumentOwner;
            return owner != null && Document.TrackChanges && owner.Visualization.trackingVisualMode != TrackingVisualMode.entire_text
                && owner.Visualization.trackingVisualMode != TrackingVisualMode.final;
        }

        // The text being edited.

        public DocumentEditorTextId getEditingDocumentEditorTextId()
        {
            return SubDocument?.getSubDocumentType() ?? DocumentEditorTextId.mainText;
        }

        public int getEditingTextIdx()
        {
            return SubDocument?.getSubDocumentIndex() ?? -1;
        }

        /// <summary>
        /// Text runs top to bottom only in rotated text boxes, which the stand-in does not make.
        /// </summary>
        public bool isCursorInVerticalText()
        {
            return Story.ParagraphValue(Active, Active, "textDirection", 0) is int direction && direction != 0;
        }

        // Settings of the view.

        /// <summary>
        /// The layout keeps twips; a change of the user's units needs nothing here but a redraw.
        /// </summary>
        public void measurementsUnitsChanged()
        {
            Presentation?.Redraw();
        }

        /// <summary>
        /// Makes the next change wait (tests of long operations).
        /// </summary>
        public void setNextOperationSleepTime(int milliseconds)
        {
            _nextOperationSleep = Math.Max(0, milliseconds);
        }

        internal void SleepIfAsked()
        {
            int sleep = Interlocked.Exchange(ref _nextOperationSleep, 0);
            if (sleep > 0)
            {
                Thread.Sleep(sleep);
            }
        }

        /// <summary>
        /// Whether the text of linked text boxes can be edited (the program turns it on once at
        /// start).
        /// </summary>
        public static void setCanEditLinkedTextBoxes(bool canEdit)
        {
        }

        // Undo and redo keep the selection with the document's state; the view state needs no
        // more here.

        public void saveUndoViewStateForNextOperation()
        {
        }

        public void saveRedoViewStateForLastOperation()
        {
        }
    }
}
