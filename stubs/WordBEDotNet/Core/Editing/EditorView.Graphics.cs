// Stands in for the native document engine: pictures, shapes and text boxes of an editor view.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Graphics are records of the document anchored at a text position: an inline one stands
    /// in the text as an object character (U+FFFC), a floating one has its place on its page.
    /// A new graphic is selected; editing a graphic selects it, stopping deselects it.
    /// </summary>
    public partial class EditorView
    {
        internal const char ObjectChar = '\uFFFC';

        /// <summary>The inner margins of a text box, in twips.</summary>
        private const int TextBoxMarginX = 144;
        private const int TextBoxMarginY = 72;

        private GraphicRecord SelectedGraphic => SelectedGraphics.FirstOrDefault();

        /// <summary>
        /// The picture being cropped; its crop ends when it is no longer selected.
        /// </summary>
        internal int CroppedGraphicId = WordBEDotNet.INVALID_OBJECT_ID;

        internal bool CropMode => SelectedGraphics.Any(g => g.Id == CroppedGraphicId);

        public GraphicPropertiesEditor createGraphicPropertiesEditor(int propertiesMask, bool readOnlyStartPosProperties)
        {
            return new GraphicPropertiesEditor(HandleTable.Add(CreateNativeGraphicEditor()), true);
        }

        /// <summary>
        /// Loads an editor again from the graphics selected now.
        /// </summary>
        public void refreshGraphicPropertiesEditor(GraphicPropertiesEditor editor, int propertiesMask)
        {
            NativeGraphicEditor native = editor == null ? null : HandleTable.Get<NativeGraphicEditor>(GraphicPropertiesEditor.getCPtr(editor).Handle);
            if (native == null)
            {
                return;
            }
            native.Graphics.Clear();
            native.Graphics.AddRange(SelectedGraphics);
            native.InMainText = IsMain;
            native.Refresh();
        }

        /// <summary>
        /// Writes the changed values of an editor into its graphics (one undo step).
        /// </summary>
        public void applyGraphicProperties(GraphicPropertiesEditor editor)
        {
            NativeGraphicEditor native = editor == null ? null : HandleTable.Get<NativeGraphicEditor>(GraphicPropertiesEditor.getCPtr(editor).Handle);
            if (native != null && native.IsChanged)
            {
                Notifying(native.Apply);
            }
        }

        /// <summary>
        /// Adds a graphic at the cursor: inline ones go into the text, floating ones sit on the
        /// cursor's page at its line. Answers it, selected.
        /// </summary>
        private GraphicRecord AddGraphic(GraphicKind kind, bool inline, float width, float height, Action<GraphicRecord> setUp, TwipsRect bounds = null)
        {
            ReplaceRange(SelectionStart, SelectionEnd, "");
            int pos = Active;
            GraphicRecord graphic = new GraphicRecord { Id = Document.NextId(), Kind = kind, Width = width, Height = height, Start = pos, End = pos };
            graphic.Props.Set("wrapTypeProperty", new GraphicWrapType(NativeWrapType.Handle(inline ? NativeWrapType.InlineWithText : NativeWrapType.OnTop), false));
            setUp?.Invoke(graphic);
            if (inline)
            {
                Document.InsertText(Story, pos, ObjectChar.ToString());
                Presentation?.NotifyTextInserted(pos, 1);
                graphic.End = pos + 1;
            }
            graphic.PageIndex = IsMain ? Document.PageOf(pos) : 0;
            if (bounds != null)
            {
                graphic.X = bounds.origin.x.Value;
                graphic.Y = bounds.origin.y.Value;
                graphic.Width = Math.Max(1, bounds.size.width.Value);
                graphic.Height = Math.Max(1, bounds.size.height.Value);
            }
            else
            {
                PlaceAtText(graphic, pos);
            }
            Document.Graphics.Add(graphic);
            Select(inline ? graphic.End : pos, inline ? graphic.End : pos);
            SelectedGraphics.Clear();
            SelectedGraphics.Add(graphic);
            return graphic;
        }

        /// <summary>
        /// Puts a graphic on its page at a text position's line and column.
        /// </summary>
        internal void PlaceAtText(GraphicRecord graphic, int pos)
        {
            int pi = Story.ParagraphIndexAt(pos);
            int line = pi - (Presentation?.PageStarts()[Presentation.PageOfParagraph(pi)] ?? 0);
            graphic.X = Layout.Margin + (pos - Story.ParagraphStart(pi)) * Layout.CharWidth;
            graphic.Y = Layout.Margin + line * Layout.LineHeight;
        }

        /// <summary>
        /// Whether a graphic's wrap (the format dialog's and the wrap menu's wrapTypeProperty) is
        /// in line with the text.
        /// </summary>
        internal static bool IsInline(GraphicRecord graphic)
        {
            return graphic?.Props.Get<GraphicWrapType>("wrapTypeProperty")?.Kind == NativeWrapType.InlineWithText;
        }

        /// <summary>
        /// Takes the selected graphics again from the document (an undo puts back copies of them).
        /// </summary>
        internal void ResolveSelectedGraphics()
        {
            List<GraphicRecord> live = Document.Graphics.Where(g => SelectedGraphics.Any(s => s.Id == g.Id)).ToList();
            SelectedGraphics.Clear();
            SelectedGraphics.AddRange(live);
        }

        /// <summary>
        /// What is cut off a picture on each side (left, top, right, bottom), in twips.
        /// </summary>
        internal static float[] Crop(GraphicRecord graphic)
        {
            return graphic.Props.Get("crop", new float[4]);
        }

        /// <summary>
        /// Moves the selected graphics by an offset in twips (one undo step). While cropping, a
        /// picture moves under its crop instead: its frame stays and what is cut off shifts, no
        /// further than the picture reaches.
        /// </summary>
        internal void MoveSelectedGraphics(float dx, float dy)
        {
            List<int> ids = SelectedGraphics.Select(g => g.Id).ToList();
            Change(CropMode ? "Crop" : "MoveGraphic", () =>
            {
                foreach (GraphicRecord graphic in Document.Graphics.Where(g => ids.Contains(g.Id)))
                {
                    if (CropMode && graphic.Kind == GraphicKind.Picture)
                    {
                        float[] crop = Crop(graphic);
                        float x = Math.Max(-crop[2], Math.Min(crop[0], dx));
                        float y = Math.Max(-crop[3], Math.Min(crop[1], dy));
                        graphic.Props.Set("crop", new[] { crop[0] - x, crop[1] - y, crop[2] + x, crop[3] + y });
                    }
                    else
                    {
                        graphic.X += dx;
                        graphic.Y += dy;
                    }
                }
            });
        }

        /// <summary>
        /// Deletes the selected graphics, an inline one with its place in the text (one undo step).
        /// </summary>
        private void DeleteSelectedGraphics()
        {
            List<int> ids = SelectedGraphics.Select(g => g.Id).ToList();
            Change("Delete", () =>
            {
                foreach (GraphicRecord graphic in Document.Graphics.Where(g => ids.Contains(g.Id)).ToList())
                {
                    Document.Graphics.Remove(graphic);
                    if (IsInline(graphic) && Story.GetText(graphic.Start, graphic.End) == ObjectChar.ToString())
                    {
                        ReplaceRange(graphic.Start, graphic.End, "");
                    }
                }
                SelectedGraphics.Clear();
            });
            Presentation?.OnSelectionChanged();
        }

        /// <summary>
        /// The size of a picture in twips (from its pixels and resolution), no wider or higher
        /// than the page's text; 2 inches square when it cannot be read.
        /// </summary>
        private float[] PictureSize(string path)
        {
            float width = 2880;
            float height = 2880;
            try
            {
                using (FileStream stream = System.IO.File.OpenRead(path))
                {
                    BitmapFrame frame = BitmapDecoder.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None).Frames[0];
                    double dpiX = frame.DpiX > 0 ? frame.DpiX : 96;
                    double dpiY = frame.DpiY > 0 ? frame.DpiY : 96;
                    width = (float)(frame.PixelWidth * 1440 / dpiX);
                    height = (float)(frame.PixelHeight * 1440 / dpiY);
                }
            }
            catch (Exception exception) when (exception is IOException || exception is NotSupportedException || exception is UnauthorizedAccessException
                || exception is ArgumentException || exception is InvalidOperationException || exception is FileFormatException)
            {
                WordBEDotNet.Log("picture size not read: " + exception.Message);
            }
            float maxWidth = TextDocument.PageWidth - 2 * Layout.Margin;
            float maxHeight = TextDocument.PageHeight - 2 * Layout.Margin;
            float scale = Math.Min(1f, Math.Min(maxWidth / Math.Max(1, width), maxHeight / Math.Max(1, height)));
            return new[] { width * scale, height * scale };
        }

        public void insertImage(string fileName, string mimeType)
        {
            insertImages(new StringVector { fileName }, new StringVector { mimeType }, false, HitGraphicArea.MAIN_TEXT_AREA, WordprocesingMLWrapTypes.NONE);
        }

        /// <summary>
        /// Inserts pictures at the cursor, one after the other (inline unless they go in front
        /// of or behind the text).
        /// </summary>
        public void insertImages(StringVector fileNames, StringVector mimeTypes, bool startEditing, HitGraphicArea location, WordprocesingMLWrapTypes wrapType)
        {
            List<string> files = (fileNames ?? new StringVector()).Where(f => !string.IsNullOrEmpty(f)).ToList();
            if (files.Count == 0)
            {
                return;
            }
            Change("InsertPicture", () =>
            {
                foreach (string file in files)
                {
                    float[] size = PictureSize(file);
                    AddGraphic(GraphicKind.Picture, wrapType == WordprocesingMLWrapTypes.NONE, size[0], size[1], g =>
                    {
                        g.ImagePath = file;
                        g.Props.Set("area", (int)location);
                    });
                }
                if (!startEditing)
                {
                    SelectedGraphics.Clear();
                }
            });
            DocumentOwner?.RecordUIRepeat(uiDelegate => uiDelegate.insertPicture(), uiDelegate => uiDelegate.canInsertPicture());
        }

        /// <summary>
        /// Pastes a picture kept in a file (the clipboard's picture) at the cursor.
        /// </summary>
        public void pasteImage(string path, string mimeType, HitGraphicArea location)
        {
            insertImages(new StringVector { path }, new StringVector { mimeType }, false, location, location == HitGraphicArea.MAIN_TEXT_AREA ? WordprocesingMLWrapTypes.NONE : WordprocesingMLWrapTypes.INFRONTOF_BELOW_TEXT);
            DocumentOwner?.RecordUIRepeat(uiDelegate => uiDelegate.paste(), uiDelegate => uiDelegate.canPaste());
        }

        /// <summary>
        /// Changes the picture of the selected picture; its size follows the new file.
        /// </summary>
        public void updateSelectedGraphicImage(string fileName, string mimeType)
        {
            GraphicRecord graphic = SelectedGraphic;
            if (graphic == null || graphic.Kind != GraphicKind.Picture || string.IsNullOrEmpty(fileName))
            {
                return;
            }
            float[] size = PictureSize(fileName);
            Change("ChangePicture", () =>
            {
                graphic.ImagePath = fileName;
                graphic.Width = size[0];
                graphic.Height = size[1];
                graphic.Props.Set("crop", null);
            });
        }

        public bool canChangePicture()
        {
            return SelectedGraphic?.Kind == GraphicKind.Picture;
        }

        public void insertShape(ShapeType shapeType, HitGraphicArea location, WordprocesingMLWrapTypes wrapType, Positions position)
        {
            insertShape(shapeType, location, wrapType, position, null);
        }

        /// <summary>
        /// Inserts a preset shape: in the given bounds (twips of the page) or an inch square at
        /// the cursor.
        /// </summary>
        public void insertShape(ShapeType shapeType, HitGraphicArea location, WordprocesingMLWrapTypes wrapType, Positions position, TwipsRect bounds)
        {
            Change("InsertShape", () => AddGraphic(GraphicKind.Shape, wrapType == WordprocesingMLWrapTypes.NONE, 1440, 1440, g =>
            {
                g.ShapeType = (int)shapeType;
                g.Props.Set("area", (int)location);
                if (shapeType == ShapeType.Line || shapeType == ShapeType.StraightConnector1 || shapeType == ShapeType.BentConnector3 || shapeType == ShapeType.CurvedConnector3)
                {
                    g.Props.Set("isLine", true);
                }
            }, bounds));
            DocumentOwner?.RecordUIRepeat(uiDelegate => uiDelegate.insertShape(shapeType, bounds, LineEndType.LE_NOT_SET, LineEndType.LE_NOT_SET), uiDelegate => uiDelegate.canInsertShape());
        }

        /// <summary>
        /// Inserts an empty text box (two inches by one) at the cursor.
        /// </summary>
        public void insertTextBox(WordprocesingMLWrapTypes wrapType, Positions position, HitGraphicArea location)
        {
            Change("InsertTextBox", () => AddGraphic(GraphicKind.TextBox, wrapType == WordprocesingMLWrapTypes.NONE, 2880, 1440, g =>
            {
                g.TextStory = new Story();
                g.Props.Set("area", (int)location);
            }));
            DocumentOwner?.RecordUIRepeat(uiDelegate => uiDelegate.insertTextBox(), uiDelegate => uiDelegate.canInsertTextBox());
        }

        public bool isSelectedGraphic()
        {
            return SelectedGraphics.Count > 0;
        }

        public bool isSelectedGraphicImage()
        {
            return SelectedGraphic?.Kind == GraphicKind.Picture;
        }

        public bool isSelectedGraphicInline()
        {
            return IsInline(SelectedGraphic);
        }

        public bool isSelectedGraphicInMainText()
        {
            return SelectedGraphic != null && IsMain && SelectedGraphicArea() == HitGraphicArea.MAIN_TEXT_AREA;
        }

        private HitGraphicArea SelectedGraphicArea()
        {
            return (HitGraphicArea)(SelectedGraphic?.Props.Get("area", 0) ?? 0);
        }

        /// <summary>
        /// Where the selected graphic is: the main text, a header or a footer.
        /// </summary>
        public HitGraphicArea getSelectedGraphicArea()
        {
            return SelectedGraphicArea();
        }

        public int getSelectedGraphicId()
        {
            return SelectedGraphic?.Id ?? WordBEDotNet.INVALID_OBJECT_ID;
        }

        public int getSelectedGraphicPageIdx()
        {
            return SelectedGraphic?.PageIndex ?? -1;
        }

        public int getSelectedGraphicTextPosition()
        {
            return SelectedGraphic?.Start ?? -1;
        }

        public ShapeIds getSelectedShapeIds()
        {
            ShapeIds ids = new ShapeIds();
            ids.AddRange(SelectedGraphics.Select(g => new ShapeIdType((uint)g.Id)));
            return ids;
        }

        public bool hasSelectedGraphicHyperlink()
        {
            return !string.IsNullOrEmpty(SelectedGraphic?.Props.Get<string>("hyperlink"));
        }

        private Cursor GraphicCursor(GraphicRecord graphic)
        {
            if (graphic == null)
            {
                return Cursor.At(this, Active);
            }
            Cursor cursor = Cursor.At(this, graphic.Start);
            cursor.PageIdx = graphic.PageIndex;
            cursor.GraphicId = graphic.Id;
            cursor.GraphicTextPos = graphic.Start;
            cursor.InTextBox = graphic.Kind == GraphicKind.TextBox;
            cursor.Area = (HitGraphicArea)graphic.Props.Get("area", 0);
            return cursor;
        }

        public Cursor getSelectedGraphicCursor()
        {
            return GraphicCursor(SelectedGraphic);
        }

        /// <summary>
        /// The cursor on the text box a sub-document belongs to (its index is the box's id).
        /// </summary>
        public Cursor getCursorForGraphic(SubDocumentInfo subDocument)
        {
            int id = subDocument?.getSubDocumentIndex() ?? WordBEDotNet.INVALID_OBJECT_ID;
            return GraphicCursor(Document.Graphics.FirstOrDefault(g => g.Id == id));
        }

        /// <summary>
        /// The cursor on the graphic selected in a header or footer.
        /// </summary>
        public Cursor getCursorForHeaderFooterGraphic()
        {
            return GraphicCursor(SelectedGraphic);
        }

        /// <summary>
        /// Selects the graphic a cursor hit.
        /// </summary>
        public void startEditGraphicAtCursor(Cursor cursor)
        {
            int id = cursor?.getHitGraphicId() ?? WordBEDotNet.INVALID_OBJECT_ID;
            GraphicRecord graphic = Document.Graphics.FirstOrDefault(g => g.Id == id);
            SelectedGraphics.Clear();
            if (graphic != null)
            {
                SelectedGraphics.Add(graphic);
            }
            Presentation?.OnSelectionChanged();
        }

        public void stopEditGraphic()
        {
            if (SelectedGraphics.Count > 0)
            {
                SelectedGraphics.Clear();
                Presentation?.OnSelectionChanged();
            }
        }

        public TextBoxMargins getTextBoxMargins(int graphicId)
        {
            return new TextBoxMargins(TextBoxMarginX, TextBoxMarginY, TextBoxMarginX, TextBoxMarginY);
        }
    }
}
