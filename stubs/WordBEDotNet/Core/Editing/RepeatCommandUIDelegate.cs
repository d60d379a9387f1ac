// Stands in for the native document engine: the program's side of the repeat command.
using System;
using System.Windows;

using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    public partial class RepeatCommandUIDelegate : EngineObject
    {
        public virtual bool canInsertFootnoteEndnote()
        {
            return false;
        }

        public virtual bool canInsertPicture()
        {
            return false;
        }

        public virtual bool canInsertShape()
        {
            return false;
        }

        public virtual bool canInsertTextBox()
        {
            return false;
        }

        public virtual bool canPaste()
        {
            return false;
        }

        public virtual void copy()
        {
        }

        public virtual void copyHyperlink()
        {
        }

        public virtual void cut()
        {
        }

        public virtual void editHyperlink()
        {
        }

        public virtual void insertHyperlink()
        {
        }

        public virtual void insertPicture()
        {
        }

        public virtual void insertShape(ShapeType shapeType, TwipsRect boundsTw, LineEndType lineHeadType, LineEndType lineTailType)
        {
        }

        public virtual void insertTextBox()
        {
        }

        public virtual void paste()
        {
        }

        public virtual void replace()
        {
        }

        public virtual void toggleCrop()
        {
        }
    }
}
