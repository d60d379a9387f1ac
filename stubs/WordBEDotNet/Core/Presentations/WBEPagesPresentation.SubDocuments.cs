// Stands in for the native document engine: headers, footers and notes of the page view.
using System;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A section's header sits between the header distance and the top margin of each of its
    /// pages, its footer between the bottom margin and the footer distance; a note's text is
    /// its own story. Editing one opens a web presentation of its story.
    /// </summary>
    public partial class WBEPagesPresentation
    {
        private const int DefaultHeaderDistance = 720;

        private int SectionOfPage(int page)
        {
            int[] starts = PageStarts();
            int paragraph = starts[Math.Max(0, Math.Min(page, starts.Length - 1))];
            return Document.SectionIndexOf(paragraph);
        }

        private int FirstPageOfSection(int section)
        {
            for (int page = 0; page < getPageCount(); page++)
            {
                if (SectionOfPage(page) == section)
                {
                    return page;
                }
            }
            return -1;
        }

        /// <summary>
        /// The number a page shows: one more than the page before's, or the starting number of a
        /// section that restarts its numbering on the section's first page.
        /// </summary>
        private int PageNumberOf(int page)
        {
            int[] starts = PageStarts();
            int number = 0, section = -1, sectionEnds = 0, paragraph = 0;
            for (int p = 0; p <= page && p < starts.Length; p++)
            {
                for (; paragraph < starts[p]; paragraph++)
                {
                    sectionEnds += Document.Main.Paragraphs[paragraph].EndsSection ? 1 : 0;
                }
                int si = Math.Min(sectionEnds, Document.Sections.Count - 1);
                int start = si != section ? Document.Sections[si].Props.Get("startPageNumber", -1) : -1;
                section = si;
                number = start >= 0 ? start : number + 1;
            }
            return number;
        }

        /// <summary>
        /// The header and footer a page shows: the first-page ones on its section's first page when
        /// the section has a different first page, the even-page ones on an even page number when
        /// the document has different odd and even pages, else the default ones.
        /// </summary>
        internal HeaderFooterType HeaderFooterTypeOfPage(int page)
        {
            int si = SectionOfPage(page);
            if (Document.Sections[si].Props.Get("titlePage", false) && (page <= 0 || SectionOfPage(page - 1) != si))
            {
                return HeaderFooterType.FIRST;
            }
            return Document.Props.Get("evenAndOddHeaders", false) && PageNumberOf(page) % 2 == 0 ? HeaderFooterType.EVEN : HeaderFooterType.DEFAULT;
        }

        internal SubDocumentInfo HeaderFooterInfo(int page, bool header)
        {
            int si = SectionOfPage(page);
            Section section = Document.Sections[si];
            HeaderFooterType type = HeaderFooterTypeOfPage(page);
            Story story = Document.HeaderFooterStories(si, header, type)[(int)type];
            SubDocumentInfo info = new SubDocumentInfo(header ? DocumentEditorTextId.header : DocumentEditorTextId.footer, si, (uint)Math.Max(0, page))
            {
                TextOffset = getPageTextOffset(page),
                Exists = story != null,
                HeaderFooter = type,
                FirstPage = section.Props.Get("titlePage", false),
                EvenOddPages = Document.Props.Get("evenAndOddHeaders", false),
                LinkedToPrevious = si > 0 && section.Props.Get((header ? "headerLinked" : "footerLinked") + type, true),
                CanLinkToPrevious = si > 0,
                SizeTo = Convert.ToInt32(section.Props.Get<object>(header ? "headerDistance" : "footerDistance", DefaultHeaderDistance))
            };
            return info;
        }

        public WBEPageHeaderFooterInfo getHeaderFooterInfoForPage(int page)
        {
            Section section = Document.Sections[SectionOfPage(page)];
            float top = Convert.ToSingle(section.Props.Get<object>("topMargin", 1440f));
            float bottom = Convert.ToSingle(section.Props.Get<object>("bottomMargin", 1440f));
            SubDocumentInfo header = HeaderFooterInfo(page, true);
            SubDocumentInfo footer = HeaderFooterInfo(page, false);
            float headerHeight = Math.Max(Layout.LineHeight, top - header.SizeTo);
            float footerHeight = Math.Max(Layout.LineHeight, bottom - footer.SizeTo);
            Rect pageRect = PageRectTw(page);
            return new WBEPageHeaderFooterInfo(header, footer,
                new WBERect(0, header.SizeTo, (float)pageRect.Width, headerHeight),
                new WBERect(0, (float)pageRect.Height - footer.SizeTo - footerHeight, (float)pageRect.Width, footerHeight));
        }

        /// <summary>
        /// Gives the section whose header or footer of the page's type the page shows an empty one
        /// of that type; answers its info.
        /// </summary>
        public SubDocumentInfo createHeaderFooter(int page, bool header)
        {
            HeaderFooterType type = HeaderFooterTypeOfPage(page);
            if (Document.HeaderFooterStories(SectionOfPage(page), header, type)[(int)type] == null)
            {
                Editor.Change(header ? "Header" : "Footer", () =>
                {
                    Document.HeaderFooterStories(SectionOfPage(page), header, type)[(int)type] = new Story();
                });
            }
            return HeaderFooterInfo(page, header);
        }

        /// <summary>
        /// The first page that shows the header or footer of a section (by its index).
        /// </summary>
        public int getHeaderFooterPageIdxBySubDocumentIndex(int sectionIndex)
        {
            return Math.Max(0, FirstPageOfSection(sectionIndex));
        }

        /// <summary>
        /// The nearest page after a page whose header (or footer) is another one: another
        /// section's (a continuous section may start no page) or of another type; the page itself
        /// when there is none.
        /// </summary>
        public int getNextDifferentHeaderFooterPage(int page, bool header)
        {
            return NearestDifferentHeaderFooterPage(page, 1);
        }

        public int getPrevDifferentHeaderFooterPage(int page, bool header)
        {
            return NearestDifferentHeaderFooterPage(page, -1);
        }

        private int NearestDifferentHeaderFooterPage(int page, int step)
        {
            int section = SectionOfPage(page);
            HeaderFooterType type = HeaderFooterTypeOfPage(page);
            for (int p = page + step; p >= 0 && p < getPageCount(); p += step)
            {
                if (SectionOfPage(p) != section || HeaderFooterTypeOfPage(p) != type)
                {
                    return p;
                }
            }
            return page;
        }

        /// <summary>
        /// The note whose reference mark is at a position of the main text.
        /// </summary>
        public SubDocumentInfo getSubdocumentInfoForNoteAtPosition(int position)
        {
            NoteRecord note = Document.Notes.FirstOrDefault(n => n.Start <= position && position <= n.End);
            if (note == null)
            {
                return new SubDocumentInfo();
            }
            return new SubDocumentInfo(note.Endnote ? DocumentEditorTextId.endnote : DocumentEditorTextId.footnote, note.Id, (uint)Document.PageOf(note.Start))
            {
                TextOffset = note.Start
            };
        }

        /// <summary>
        /// The full info of a sub-document (its page) from its kind and index.
        /// </summary>
        public SubDocumentInfo getSubDocumentInfoFromBaseInfo(SubDocumentBaseInfo baseInfo)
        {
            if (baseInfo == null)
            {
                return new SubDocumentInfo();
            }
            switch (baseInfo.getSubDocumentType())
            {
                case DocumentEditorTextId.header:
                case DocumentEditorTextId.footer:
                    return HeaderFooterInfo(Math.Max(0, FirstPageOfSection(baseInfo.getSubDocumentIndex())), baseInfo.getSubDocumentType() == DocumentEditorTextId.header);
                case DocumentEditorTextId.footnote:
                case DocumentEditorTextId.endnote:
                    NoteRecord note = Document.Notes.FirstOrDefault(n => n.Id == baseInfo.getSubDocumentIndex());
                    return note == null ? new SubDocumentInfo() : getSubdocumentInfoForNoteAtPosition(note.Start);
                default:
                    GraphicRecord graphic = Document.Graphics.FirstOrDefault(g => g.Id == baseInfo.getSubDocumentIndex());
                    return graphic == null ? new SubDocumentInfo(baseInfo.getSubDocumentType(), baseInfo.getSubDocumentIndex(), 0) : TextBoxInfo(graphic);
            }
        }

        /// <summary>
        /// Starts editing a header, footer or note in one rectangle.
        /// </summary>
        public WBESubDocPresentation startEditTextOfSubdocument(SubDocumentInfo info, WBEWebPresentationDelegate presentationDelegate)
        {
            Story story = StoryOf(info, true);
            if (story == null)
            {
                return null;
            }
            return StartSubDocument(info, story, presentationDelegate);
        }

        /// <summary>
        /// Starts editing linked text boxes in their rectangles.
        /// </summary>
        public WBESubDocPresentation startEditTextOfSubdocument(SubDocumentInfo info, WBEMultiRectSubDocPresentationDelegate presentationDelegate)
        {
            GraphicRecord graphic = Document.Graphics.FirstOrDefault(g => g.Id == info?.getSubDocumentIndex());
            return graphic == null ? null : StartLinkedBoxes(info, graphic, presentationDelegate);
        }

        /// <summary>
        /// The story of a sub-document (a header or footer, of its info's type, is made when asked
        /// to create).
        /// </summary>
        internal Story StoryOf(SubDocumentBaseInfo info, bool create)
        {
            if (info == null)
            {
                return null;
            }
            switch (info.getSubDocumentType())
            {
                case DocumentEditorTextId.header:
                case DocumentEditorTextId.footer:
                    int si = info.getSubDocumentIndex();
                    if (si < 0 || si >= Document.Sections.Count)
                    {
                        return null;
                    }
                    HeaderFooterType kind = (info as SubDocumentInfo)?.HeaderFooter ?? HeaderFooterType.DEFAULT;
                    Story[] stories = Document.HeaderFooterStories(si, info.getSubDocumentType() == DocumentEditorTextId.header, kind);
                    int type = (int)kind;
                    if (create && stories[type] == null)
                    {
                        stories[type] = new Story();
                    }
                    return stories[type];
                case DocumentEditorTextId.footnote:
                case DocumentEditorTextId.endnote:
                    return Document.Notes.FirstOrDefault(n => n.Id == info.getSubDocumentIndex())?.Text;
                case DocumentEditorTextId.comment:
                    return null;
                default:
                    return TextStoryOf(Document.Graphics.FirstOrDefault(g => g.Id == info.getSubDocumentIndex()), create);
            }
        }
    }
}
