// Stands in for the native document engine: the EditorView part that gives tables a table style.
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>
        /// Gives the selected tables a table style and a table look (<see cref="TblLookProperty"/>
        /// bits); what the presentations' applyTableStyle does.
        /// </summary>
        internal void ApplyTableStyle(TableStyleInfo style, int tblLook)
        {
            if (style == null || SelectedTables().Count == 0)
            {
                return;
            }
            Document.BeginChange("TableStyle");
            foreach (TableRecord table in SelectedTables())
            {
                table.Props.Set("tableStyle", style.Name);
                table.Props.Set("tblLook", tblLook);
            }
            Document.TableLook = tblLook;
            Document.EndChange();
        }
    }
}
