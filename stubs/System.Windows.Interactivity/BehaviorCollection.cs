// Replaces System.Windows.Interactivity.BehaviorCollection of the System.Windows.Interactivity
// library, which no package registry here serves.
using System.Collections.ObjectModel;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// The behaviors of one element: a behavior added is attached to the element, one removed is
    /// detached.
    /// </summary>
    public sealed class BehaviorCollection : Collection<Behavior>
    {
        internal BehaviorCollection(DependencyObject owner)
        {
            Owner = owner;
        }

        public DependencyObject Owner { get; }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(Owner);
        }

        protected override void SetItem(int index, Behavior item)
        {
            this[index].Detach();
            base.SetItem(index, item);
            item.Attach(Owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (Behavior behavior in this)
            {
                behavior.Detach();
            }

            base.ClearItems();
        }
    }
}
