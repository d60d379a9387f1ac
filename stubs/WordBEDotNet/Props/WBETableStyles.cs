// Stands in for the native document engine: the table styles gallery (its previews are blank bitmaps).
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The built-in table styles and the document's own ones, with the table look (which parts of
    /// a style apply) that the gallery shows and the next apply uses.
    /// </summary>
    public class WBETableStyles : IDisposable
    {
        /// <summary>
        /// A preview tile's size in pixels before scaling.
        /// </summary>
        private const float CellWidth = 72;
        private const float CellHeight = 52;

        private static readonly string[] BuiltInNames =
        {
            "Table Grid", "Plain Table 1", "Plain Table 2", "Plain Table 3", "Plain Table 4", "Plain Table 5",
            "Grid Table 1 Light", "Grid Table 4", "Grid Table 4 - Accent 1", "Grid Table 5 Dark",
            "List Table 1 Light", "List Table 3", "List Table 4 - Accent 1", "List Table 6 Colorful",
        };

        private readonly TextDocument _document;
        private readonly List<string> _customNames;
        private float _scale = 1f;

        internal WBETableStyles(TextDocument document, IEnumerable<string> customNames)
        {
            _document = document;
            _customNames = new List<string>(customNames);
        }

        /// <summary>
        /// The size of a preview tile in pixels.
        /// </summary>
        public class CellSize
        {
            private readonly float _width;
            private readonly float _height;

            internal CellSize(float width, float height)
            {
                _width = width;
                _height = height;
            }

            public float w()
            {
                return _width;
            }

            public float h()
            {
                return _height;
            }
        }

        public int sizeBuiltInStyles()
        {
            return BuiltInNames.Length;
        }

        public string builtInStyleName(int index)
        {
            return BuiltInNames[index];
        }

        public BitmapSource builtInStylePreview(int index)
        {
            return Preview();
        }

        public TableStyleInfo builtInStyle(int index)
        {
            return new TableStyleInfo(BuiltInNames[index], false);
        }

        public int sizeCustomStyles()
        {
            return _customNames.Count;
        }

        public string customStyleName(int index)
        {
            return _customNames[index];
        }

        public BitmapSource customStylePreview(int index)
        {
            return Preview();
        }

        public TableStyleInfo customStyle(int index)
        {
            return new TableStyleInfo(_customNames[index], true);
        }

        /// <summary>
        /// The table look as <see cref="TblLookProperty"/> bits.
        /// </summary>
        public int getTblLook()
        {
            return _document.TableLook;
        }

        public void setTblLook(int tblLook)
        {
            _document.TableLook = tblLook;
        }

        /// <summary>
        /// Scales the previews (the screen's DPI scale).
        /// </summary>
        public void setPreviewCellScale(float scale)
        {
            _scale = scale > 0 ? scale : 1f;
        }

        public CellSize getPreviewCellSize()
        {
            return new CellSize(CellWidth * _scale, CellHeight * _scale);
        }

        public void Dispose()
        {
        }

        private BitmapSource Preview()
        {
            return BlankBitmap.CreatePixels((int)(CellWidth * _scale), (int)(CellHeight * _scale), 96 * _scale);
        }
    }
}
