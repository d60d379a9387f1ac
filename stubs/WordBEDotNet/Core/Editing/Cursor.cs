// Stands in for the native document engine: a position in a document and what is there.
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A text position with what a hit test found there: the page, the graphic hit (or
    /// WordBEDotNet.INVALID_OBJECT_ID), the area (main text, header, footer) and the sub-document.
    /// </summary>
    public partial class Cursor : EngineObject
    {
        internal int TextPos = -1;
        internal int PageIdx;
        internal int X;
        internal int Y;
        internal int GraphicId = WordBEDotNet.INVALID_OBJECT_ID;
        internal int GraphicTextPos;
        internal HitGraphicArea Area = HitGraphicArea.MAIN_TEXT_AREA;
        internal SubDocumentBaseInfo SubDocument = new SubDocumentBaseInfo();
        internal bool InTextBox;
        internal bool InGraphicTextBounds;
        internal bool TableBorderHit;
        internal bool TableBorderHorizontal;
        internal TextDirectionProperty Direction;

        public Cursor()
        {
        }

        internal Cursor(int textPos, int pageIdx)
        {
            TextPos = textPos;
            PageIdx = pageIdx;
        }

        /// <summary>
        /// The cursor at a position of an editor's story (its page from the document's pages).
        /// </summary>
        internal static Cursor At(EditorView editor, int pos)
        {
            pos = editor.Story.Clamp(pos);
            return new Cursor(pos, editor.IsMain ? editor.Document.PageOf(pos) : 0);
        }

        public bool isValid()
        {
            return TextPos >= 0;
        }

        public int getTextPos()
        {
            return TextPos;
        }

        public int getPageIdx()
        {
            return PageIdx;
        }

        /// <summary>
        /// How far down its page the hit was, in twips.
        /// </summary>
        public quarefen.MeasureTypes.Twips getY()
        {
            return new quarefen.MeasureTypes.Twips(Y);
        }

        public int getX()
        {
            return X;
        }

        public int getHitGraphicId()
        {
            return GraphicId;
        }

        public int getHitGraphicTextPos()
        {
            return GraphicTextPos;
        }

        public HitGraphicArea getHitGraphicArea()
        {
            return Area;
        }

        public SubDocumentBaseInfo getHitSubDocumentInfo()
        {
            return SubDocument;
        }

        public bool getOnNoteReference()
        {
            return false;
        }

        /// <summary>
        /// The width of the character before the cursor, in twips (a fixed width per character).
        /// </summary>
        public int getPreviousSymbolWidth()
        {
            return TextPos > 0 ? Layout.CharWidth : 0;
        }

        public TextDirectionProperty getTextDirection()
        {
            return Direction;
        }

        public bool isHitInTextBox()
        {
            return InTextBox;
        }

        public bool isHitInGraphicTextBounds()
        {
            return InGraphicTextBounds;
        }

        public bool isTableBorderHit()
        {
            return TableBorderHit;
        }

        public bool isTableBorderHitAndHorizontal()
        {
            return TableBorderHit && TableBorderHorizontal;
        }

        public bool isInFloatingObject()
        {
            return GraphicId != WordBEDotNet.INVALID_OBJECT_ID && Area != HitGraphicArea.MAIN_TEXT_AREA;
        }

        /// <summary>
        /// Forgets the graphic that was hit, keeping the text position.
        /// </summary>
        public void resetGraphicInfo()
        {
            GraphicId = WordBEDotNet.INVALID_OBJECT_ID;
            GraphicTextPos = 0;
            InGraphicTextBounds = false;
        }

        public void set(Cursor other)
        {
            if (other == null)
            {
                return;
            }
            TextPos = other.TextPos;
            PageIdx = other.PageIdx;
            X = other.X;
            GraphicId = other.GraphicId;
            GraphicTextPos = other.GraphicTextPos;
            Area = other.Area;
            SubDocument = other.SubDocument;
            InTextBox = other.InTextBox;
            InGraphicTextBounds = other.InGraphicTextBounds;
            TableBorderHit = other.TableBorderHit;
            TableBorderHorizontal = other.TableBorderHorizontal;
            Direction = other.Direction;
        }
    }
}
