// Replaces System.Windows.Interactivity.Behavior of the System.Windows.Interactivity library,
// which no package registry here serves.
using System;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A piece of behaviour attached to one element (through Interaction.Behaviors): OnAttached
    /// runs when it is attached, with AssociatedObject set, and OnDetaching before it is removed.
    /// </summary>
    public abstract class Behavior : DependencyObject
    {
        private readonly Type _associatedType;

        protected Behavior(Type associatedType)
        {
            _associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// Attaches to element, which must be of the behavior's type; a behavior serves one element
        /// at a time.
        /// </summary>
        public void Attach(DependencyObject element)
        {
            if (element == AssociatedObject)
            {
                return;
            }

            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another element.");
            }

            if (element != null && !_associatedType.IsInstanceOfType(element))
            {
                throw new InvalidOperationException($"{GetType().Name} attaches only to {_associatedType.Name}, not to {element.GetType().Name}.");
            }

            AssociatedObject = element;
            if (element != null)
            {
                OnAttached();
            }
        }

        public void Detach()
        {
            if (AssociatedObject != null)
            {
                OnDetaching();
                AssociatedObject = null;
            }
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
