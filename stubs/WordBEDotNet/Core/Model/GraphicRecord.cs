// Stands in for the native document engine: a picture, shape or text box of the document.
namespace quarefen.wordbe.Model
{
    internal enum GraphicKind
    {
        Picture,
        Shape,
        TextBox
    }

    /// <summary>
    /// A graphic anchored at a position of the main text, with its size and position in twips,
    /// its graphic properties (the GraphicPropertiesEditor names), an image file for a picture and
    /// a story for a text box.
    /// </summary>
    internal sealed class GraphicRecord : RangeRecord
    {
        public int Id;
        public GraphicKind Kind;
        public int ShapeType;
        public int PageIndex;
        public float X;
        public float Y;
        public float Width = 2880;
        public float Height = 2880;
        public string ImagePath;
        public Story TextStory;
        public PropertyStore Props = new PropertyStore();

        public GraphicRecord CloneGraphic()
        {
            GraphicRecord copy = (GraphicRecord)Clone();
            copy.Props = Props.Clone();
            copy.TextStory = TextStory?.Clone();
            return copy;
        }
    }
}
