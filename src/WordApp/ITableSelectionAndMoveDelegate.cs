/*
 * A contract for selecting, moving and resizing a table through on-screen handles. It exposes the
 * rectangles to draw for cell, row, column and whole-table selection, the move and resize handles,
 * and the index of the rectangle it belongs to. Cell, row and column selection each follow a
 * begin, extend and end sequence, and BeginSelectionType reports which element kind started the
 * selection.
 */
using System.Collections.Generic;
using System.Windows;

namespace WordApp;

public interface ITableSelectionAndMoveDelegate
{
    List<TableCellSelectionSegmentViewModel> CellSelectionRectangles { get; }
    List<TableRowSelectionSegmentViewModel> RowSelectionRectangles { get; }
    List<TableColumnSelectionSegmentViewModel> ColumnSelectionRectangles { get; }
    TableSelectionSegmentViewModel TableSelectRectangle { get; }
    TableSelectAndMoveSegmentViewModel TableSelectAndMoveRectangle { get; }
    TableSelectAndResizeSegmentViewModel TableSelectAndResizeRectangle { get; }
    TableRectViewModel TableRectangle { get; }
    int RectIndex { get; }
    ElementType BeginSelectionType { get; }

    void BeginCellSelection(int start);
    void ExtendCellSelection(int to);
    void EndCellSelection(int end);
    void BeginRowSelection(int start);
    void ExtendRowSelection(int to);
    void EndRowSelection(int end);
    void BeginColumnSelection(int start);
    void ExtendColumnSelection(int to);
    void EndColumnSelection(int end);
    void SelectTable();
    void ExtendSelection(Point pt);
    void EndSelection(Point pt);
    void ExtendSelectionToWholeTable();
    bool CanMoveTable();
    /// <summary>
    /// Takes the same position and delta as MoveTableByOffset, which lets a caller test a move
    /// before performing it.
    /// </summary>
    bool CanMoveTableByOffset(Point position, Vector delta);
    void MoveTableByOffset(Point position, Vector delta);
    void ResizeTable(double deltaW, double deltaH);
    void MakeTableActiveIfNoTableSelected(bool active);

    public enum ElementType
    {
        None,
        Cell,
        Row,
        Column,
        Table,
    }
}
