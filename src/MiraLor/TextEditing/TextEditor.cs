using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TextEditing
{
    /// <summary>
    /// Base of the editing overlays laid over a document view: it maps points between the control
    /// (UI) and the document model, and tells where the pointer is in both.
    /// </summary>
    public class TextEditor : Control
    {
        public TextEditor()
        {
            Focusable = true;
        }

        /// <summary>
        /// Maps control points to model points; the identity unless a subclass knows better.
        /// </summary>
        public virtual GeneralTransform UIToModel => Transform.Identity;

        /// <summary>
        /// Maps model points to control points.
        /// </summary>
        public GeneralTransform ModelToUI => UIToModel.Inverse ?? Transform.Identity;

        /// <summary>
        /// The position of the touch being followed, if any.
        /// </summary>
        protected Point? TouchUIPoint { get; set; }

        /// <summary>
        /// The pointer in control coordinates: the followed touch, else the mouse.
        /// </summary>
        protected Point UIPoint => TouchUIPoint ?? Mouse.GetPosition(this);

        /// <summary>
        /// The pointer in model coordinates.
        /// </summary>
        protected Point ModelPoint => UIToModel.Transform(UIPoint);

        /// <summary>
        /// True while a finger touches the control.
        /// </summary>
        protected bool AreAnyTouchesOver => TouchesOver.Any();

        protected override void OnTouchDown(TouchEventArgs e)
        {
            TouchUIPoint = e.GetTouchPoint(this).Position;
            base.OnTouchDown(e);
        }

        protected override void OnTouchMove(TouchEventArgs e)
        {
            TouchUIPoint = e.GetTouchPoint(this).Position;
            base.OnTouchMove(e);
        }
    }
}
