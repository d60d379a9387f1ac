// Stands in for the native document engine: a gallery of the insert shapes menu and the shape being drawn in (its previews are blank bitmaps).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    /// <summary>
    /// The shapes of one gallery, their preview icons, and the outline of the shape the user is
    /// drawing in (a line, an ellipse or a rectangle in the theme's colours).
    /// </summary>
    public class WBEInsertShapes
    {
        private static readonly Dictionary<WBEInsertShapesList, ShapeType[]> Galleries = new Dictionary<WBEInsertShapesList, ShapeType[]>
        {
            { WBEInsertShapesList.LineShapes, new[] { ShapeType.Line, ShapeType.StraightConnector1, ShapeType.BentConnector3, ShapeType.CurvedConnector3 } },
            { WBEInsertShapesList.RectangeShapes, new[] { ShapeType.Rect, ShapeType.RoundRect, ShapeType.Snip1Rect, ShapeType.Snip2SameRect, ShapeType.Round1Rect } },
            { WBEInsertShapesList.BasicShapes, new[] { ShapeType.Ellipse, ShapeType.Triangle, ShapeType.RtTriangle, ShapeType.Parallelogram, ShapeType.Trapezoid, ShapeType.Diamond, ShapeType.Pentagon, ShapeType.Hexagon, ShapeType.Octagon, ShapeType.Plus, ShapeType.Can, ShapeType.Cube, ShapeType.Donut, ShapeType.Heart, ShapeType.SmileyFace, ShapeType.Sun, ShapeType.Moon } },
            { WBEInsertShapesList.BlockArrowShapes, new[] { ShapeType.RightArrow, ShapeType.LeftArrow, ShapeType.UpArrow, ShapeType.DownArrow, ShapeType.LeftRightArrow, ShapeType.UpDownArrow, ShapeType.Chevron, ShapeType.NotchedRightArrow } },
            { WBEInsertShapesList.EquationShapes, new[] { ShapeType.MathPlus, ShapeType.MathMinus, ShapeType.MathMultiply, ShapeType.MathDivide, ShapeType.MathEqual, ShapeType.MathNotEqual } },
            { WBEInsertShapesList.FlowchartShapes, new[] { ShapeType.FlowChartProcess, ShapeType.FlowChartDecision, ShapeType.FlowChartTerminator, ShapeType.FlowChartDocument, ShapeType.FlowChartInputOutput, ShapeType.FlowChartConnector } },
            { WBEInsertShapesList.StartsAndBannersShapes, new[] { ShapeType.Star4, ShapeType.Star5, ShapeType.Star6, ShapeType.Star8, ShapeType.Ribbon, ShapeType.Ribbon2, ShapeType.Wave } },
            { WBEInsertShapesList.CalloutShapes, new[] { ShapeType.WedgeRectCallout, ShapeType.WedgeRoundRectCallout, ShapeType.WedgeEllipseCallout, ShapeType.CloudCallout } },
            { WBEInsertShapesList.OtherShapes, new[] { ShapeType.Cloud, ShapeType.LightningBolt, ShapeType.FoldedCorner, ShapeType.Frame, ShapeType.Arc } },
        };

        /// <summary>
        /// The ellipse's control point distance for a quarter arc of a unit circle.
        /// </summary>
        private const double Kappa = 0.5522847498;

        private readonly List<ShapeData> _shapes;
        private readonly int _width;
        private readonly int _height;
        private int _scale = 1;
        private ShapeType _inserting = ShapeType.UnknownShapeType;
        private WBEDocumentTheme _theme;

        /// <param name="width">The preview icons' width in pixels.</param>
        /// <param name="height">The preview icons' height in pixels.</param>
        public WBEInsertShapes(WBEInsertShapesList list, int width, int height)
        {
            _width = width;
            _height = height;
            ShapeType[] shapes;
            Galleries.TryGetValue(list, out shapes);
            _shapes = (shapes ?? new ShapeType[0]).Select(s => new ShapeData(s, s.ToString(), IsLine(s) ? 0 : 1)).ToList();
        }

        /// <summary>
        /// The preview icons' colours (ARGB), scale and the text offset of callouts; the stand-in
        /// draws blank icons, so only the scale is kept.
        /// </summary>
        public void setPreviewProperties(uint strokeColor, uint fillColor, int scale, float textOffset)
        {
            _scale = Math.Max(scale, 1);
        }

        public int sizeShapes()
        {
            return _shapes.Count;
        }

        public ShapeData shapeAt(int index)
        {
            return _shapes[index];
        }

        public BitmapSource shapePreview(ShapeType shapeType)
        {
            return BlankBitmap.CreatePixels(_width, _height, 96 * _scale);
        }

        /// <summary>
        /// Starts drawing a shape in, in the colours of a theme.
        /// </summary>
        public void startInsertShape(ShapeType shapeType, WBEDocumentTheme theme)
        {
            _inserting = shapeType;
            _theme = theme;
        }

        public void endInsertShape()
        {
            _inserting = ShapeType.UnknownShapeType;
            _theme = null;
        }

        /// <summary>
        /// The outline of the shape being drawn in at a size: a line for connectors, an ellipse for
        /// round shapes, a rectangle otherwise.
        /// </summary>
        public DrawPathVector getPathsForInsertShapeShape(int width, int height)
        {
            DrawPathVector paths = new DrawPathVector();
            if (IsLine(_inserting))
            {
                paths.Add(new DrawPath(p =>
                {
                    p.MoveTo(0, 0);
                    p.LineTo(width, height);
                }, false, true));
            }
            else if (_inserting == ShapeType.Ellipse || _inserting == ShapeType.FlowChartConnector || _inserting == ShapeType.WedgeEllipseCallout)
            {
                paths.Add(new DrawPath(p => Ellipse(p, width, height), true, true));
            }
            else
            {
                paths.Add(new DrawPath(p =>
                {
                    p.MoveTo(0, 0);
                    p.LineTo(width, 0);
                    p.LineTo(width, height);
                    p.LineTo(0, height);
                    p.Close();
                }, true, true));
            }
            return paths;
        }

        /// <summary>
        /// The outline colour (ARGB): the theme's first accent colour, darkened.
        /// </summary>
        public int getStrokeColorForInsertShape()
        {
            return _theme?.getThemeRGBColor("accent1", 128, -1) ?? unchecked((int)0xFF2F528F);
        }

        public int getFillColorForInsertShape()
        {
            return _theme?.getThemeRGBColor("accent1", -1, -1) ?? unchecked((int)0xFF4472C4);
        }

        public float getStrokeWidthPointsForInsertShape()
        {
            return 1f;
        }

        private static bool IsLine(ShapeType shapeType)
        {
            return shapeType == ShapeType.Line || shapeType == ShapeType.StraightConnector1 || shapeType == ShapeType.BentConnector3 || shapeType == ShapeType.CurvedConnector3;
        }

        private static void Ellipse(BuildWPFPath p, double width, double height)
        {
            double rx = width / 2;
            double ry = height / 2;
            double kx = rx * Kappa;
            double ky = ry * Kappa;
            p.MoveTo(rx, 0);
            p.CubicTo(rx + kx, 0, width, ry - ky, width, ry);
            p.CubicTo(width, ry + ky, rx + kx, height, rx, height);
            p.CubicTo(rx - kx, height, 0, ry + ky, 0, ry);
            p.CubicTo(0, ry - ky, rx - kx, 0, rx, 0);
            p.Close();
        }
    }
}
