/*
 * Automation peer that reports the editor's runtime type name and the graphic's on-screen bounding
 * box.
 */
using quarefen.wordbe;
using System.Windows;
using System.Windows.Automation.Peers;
using MiraLor.Input;
using MiraLor.Utils;

namespace WordApp
{
    class WordShapesEditorAutomationPeer : FrameworkElementAutomationPeer
    {
        private WordShapesEditor Owner { get; }
        public WordShapesEditorAutomationPeer(WordShapesEditor owner) : base(owner)
        {
            Owner = owner;
        }

        protected override string GetClassNameCore()
        {
            return Owner.GetType().ToString();
        }

        /// <summary>
        /// The size is scaled by the DPI factor, so 200x100 at 1.5 gives 300x150. The corner is
        /// GraphicOffset minus the viewport origin, converted to screen coordinates.
        /// </summary>
        protected override Rect GetBoundingRectangleCore()
        {
            double dpiScaleFactor = UIHelper.GetCurrentDPIScaleFactor();

            Size graphicSize       = Owner.GraphicSize;
            Size scaledGraphicSize = new Size(dpiScaleFactor * graphicSize.Width,
                                              dpiScaleFactor * graphicSize.Height);

            
            Point graphicOffset = Owner.GraphicOffset;
            graphicOffset.Offset(-Owner.ViewPort.Left, -Owner.ViewPort.Top);

            Point topLeftCorner = Owner.PointToScreen(graphicOffset);

            return new Rect(topLeftCorner, scaledGraphicSize);
        }
    }
}
