using System.Collections.Generic;
using System.Windows;
using MiraLor.Controls;
using QuareFen.Wpf.Controls;
using quarefen.wordbe;

namespace TextEditing
{
    /// <summary>
    /// What the shape editor needs to know about the graphic it edits: the document's drawing sheet,
    /// the page it lies on and where the page and the graphic are in the view.
    /// </summary>
    public interface ICommonShapeEditor
    {
        /// <summary>
        /// The sheet holding the graphic's shapes; null while no graphic is selected.
        /// </summary>
        ShapesSheetEditor ShapesSheetEditor { get; }

        /// <summary>
        /// The shapes of the graphic the document has selected.
        /// </summary>
        List<DocumentLibrary.ShapeIdType> ShapeIds { get; }

        /// <summary>
        /// Index of the page the graphic lies on.
        /// </summary>
        int Idx { get; }

        float ZoomScale { get; }

        Rect ViewPort { get; }

        /// <summary>
        /// Top-left corner of the graphic's page in the whole view.
        /// </summary>
        Point PageOffset { get; }

        /// <summary>
        /// Top-left corner of the graphic in the whole view.
        /// </summary>
        Point GraphicOffset { get; }

        Size GraphicSize { get; }

        /// <summary>
        /// True while the document is only viewed; shapes can then be selected but not changed.
        /// </summary>
        bool IsViewMode { get; }

        MiraLor.Controls.ThemeColorsViewModel ThemeColorsViewModel { get; }

        ColorItem ToColorItem(DrawMLColor c);

        DrawMLColor ToDrawMLColor(ColorItem colorItem);
    }
}
