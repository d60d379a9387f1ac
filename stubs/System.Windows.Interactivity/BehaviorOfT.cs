// Replaces System.Windows.Interactivity.Behavior<T> of the System.Windows.Interactivity library,
// which no package registry here serves.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// A behavior for elements of type T, which AssociatedObject gives typed.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
