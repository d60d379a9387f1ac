/*
 * Holds one engine insert-shape object per WBEInsertShapesList value, built lazily on first access
 * through InsertShapes or getIcon. The gallery control reads these for shape lists, previews and
 * sizes. The entry at index 0 also drives an interactive insert: startInsertShape begins it, the
 * geometry, brush and thickness methods describe the shape being drawn, and endInsertShape
 * finishes it. Those index-0 methods read _insertShapes directly, so the array must already be
 * built through InsertShapes or getIcon.
 */
using quarefen.wordbe;
using MiraLor;
using MiraLor.Utils;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WordApp
{
    public static class InsertShapesManager
    {
        /// <summary>
        /// Base edge length of a gallery shape before DPI scaling.
        /// </summary>
        private static double ShapeSize = 20;

        private static WBEInsertShapes[] _insertShapes;

        public static WBEInsertShapes[] InsertShapes
        {
            get
            {
                // Reading the property builds the array on first use, so callers never see it
                // unbuilt.
                FillInsertShapes();

                return _insertShapes;
            }
            set
            {
                _insertShapes = value;
            }
        }

        /// <summary>
        /// True only when shapeType matches the first shape of the list at index 0; an empty list
        /// gives false.
        /// </summary>
        public static bool IsShapeLine(ShapeType shapeType)
        {
            int index = 0;

            if (InsertShapes[index].sizeShapes() == 0) return false;

            if (InsertShapes[index].shapeAt(0)._shapeType == shapeType)
            {
                return true;
            }

            return false;
        }

        public static BitmapSource getIcon(ShapeType shapeType, WBEInsertShapesList listId)
        {
            FillInsertShapes();

            BitmapSource icon = _insertShapes[(int)listId].shapePreview(shapeType);

            return icon;
        }

        public static ShapeType[] _shapesAllowedToFlip = new ShapeType[]
        {
            ShapeType.StraightConnector1,
            ShapeType.BentConnector3,
            ShapeType.CurvedConnector3
        };

        public static bool AllowFlipWhileCreateDrag(ShapeType shapeType)
        {
            // Only the three connector types listed above may flip while being drag-created.
            return _shapesAllowedToFlip.Contains(shapeType);
        }

        public static void startInsertShape(ShapeType shapeType, WBEWordDocument wordDocument)
        {
            _insertShapes[0].startInsertShape(shapeType, wordDocument.getDocumentTheme());
        }

        public static void endInsertShape()
        {
            _insertShapes[0].endInsertShape();
        }

        public static double GetShapeRatio(ShapeType shapeType)
        {
            ShapeData shape = null;
            if (shape != null)
                return shape._widthToHeightRatio;
            else
                return 1.0;
        }

        /// <summary>
        /// Negative sizes are clamped to 0. A path is kept when its fill flag equals forFill or its
        /// stroke flag equals forStroke. Paths that produce empty markup are skipped, and the group
        /// uses the Nonzero fill rule.
        /// </summary>
        public static Geometry shapeGeometryForInsertingShape(int width, int height, bool forFill, bool forStroke)
        {
            if (width < 0)
                width = 0;
            if (height < 0)
                height = 0;

            GeometryGroup geom = new GeometryGroup();

            DrawPathVector paths = _insertShapes[0].getPathsForInsertShapeShape(width, height);

            for (int i = 0; i < paths.Count; i++)
            {
                if (forFill == paths[i].isFill() || forStroke == paths[i].isStroke())
                {
                    string markup = "";

                    BuildWPFPath path = new BuildWPFPath();
                    paths[i].buildPath(path);
                    
                    markup += path.PathMarkup;

                    if (!string.IsNullOrEmpty(markup))
                    {
                        geom.Children.Add(Geometry.Parse(markup));
                    }
                }
            }

            geom.FillRule = FillRule.Nonzero;

            return geom;
        }

        public static System.Windows.Media.Brush shapeStrokeBrushForInsertingShape()
        {
            // The colour is read as ARGB but rebuilt with FromRgb, so the brush is always fully
            // opaque.
            System.Drawing.Color color = System.Drawing.Color.FromArgb(_insertShapes[0].getStrokeColorForInsertShape());

            SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(color.R, color.G, color.B));

            return brush;
        }

        public static double shapeStrokeThickness()
        {
            // Passed through float before widening back to double, so the result carries only
            // float precision.
            double width = (float)_insertShapes[0].getStrokeWidthPointsForInsertShape(); ;

            return width;
        }

        public static System.Windows.Media.Brush shapeFillBrushForInsertingShape()
        {
            System.Drawing.Color color = System.Drawing.Color.FromArgb(_insertShapes[0].getFillColorForInsertShape());

            SolidColorBrush brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(color.R, color.G, color.B));

            return brush;
        }

        /// <summary>
        /// Pixel size at the current DPI, for example 30 by 30 at a scale factor of 1.5.
        /// </summary>
        public static Size ShapeSizeForShapeListPx(WBEInsertShapesList list)
        {
            return ShapeSizeForShapeList(list, UIHelper.GetCurrentDPIScaleFactor());
        }

        public static Size ShapeSizeForShapeListIp(WBEInsertShapesList list)
        {
            return ShapeSizeForShapeList(list, 1);
        }

        /// <summary>
        /// Every list gets a square of ShapeSize times scale.
        /// </summary>
        private static Size ShapeSizeForShapeList(WBEInsertShapesList list, double scale)
        {
            double s = scale * ShapeSize;
            return new Size(s, s);
        }

        private static void FillInsertShapes()
        {
            if (_insertShapes == null)
            {
                // Make sure previews for insert shapes are generated with the right DPI.
                int scale = (int)(UIHelper.GetCurrentDPIScaleFactor() + 0.5);

                var enums = Enum.GetValues(typeof(WBEInsertShapesList));
                // Indexed by the enum's integer value, so the enum values must run from 0 up with
                // no gaps, or the store below goes out of range.
                _insertShapes = new WBEInsertShapes[enums.Length];

                foreach (WBEInsertShapesList e in enums)
                {
                    Size s = ShapeSizeForShapeListPx(e);
                    double textOffset = 0;
                    if (e == WBEInsertShapesList.CalloutShapes)
                    {
                        // Only callout previews get a text offset: a fifth of the pixel width, for
                        // example 6 at a width of 30.
                        textOffset = s.Width * 0.2;
                    }
                    // Pixel sizes are truncated to int, so 20 times 1.25 gives 25.
                    var insertshape = new WBEInsertShapes(e, (int)s.Width, (int)s.Height);
                    insertshape.setPreviewProperties(0xFF000000, 0xFFC4C4C4, scale, (float)textOffset);
                    _insertShapes[(int)e] = insertshape;
                }
            }
        }
    }
}
