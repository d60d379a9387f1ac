/*
 * Behaviors that close a drop-down when a button or menu item inside it is clicked, plus one that
 * swallows right mouse presses. CloseBehaviorBase runs the shared steps. Attaching lets the
 * subclass hook its click event to AttachedFunction, which finds the control to close and passes
 * it to the subclass's Close; detaching unhooks the event. By default the control to close is
 * searched among the clicked element's parents. The context-menu variant instead searches upward
 * from the element the menu was opened for, since a WPF context menu lives in its own popup tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Fluent;
using MiraLor.Utils;
namespace WordApp.Utils.Behaviors
{
    public abstract class CloseBehaviorBase<ItemToAttachTo, ItemToClose> : Behavior<ItemToAttachTo>
        where ItemToAttachTo : DependencyObject
        where ItemToClose : DependencyObject
    {
        protected abstract void AttachToItem();
        protected abstract void DetachFromItem();
        protected abstract void Close(ItemToClose itemToClose);

        protected virtual ItemToClose GetItemToClose(ItemToAttachTo itemToAttachTo)
        {
            return itemToAttachTo.FindParent<ItemToClose>();
        }

        /// <summary>
        /// Subscribing here pairs with DetachFromItem in OnDetaching, so a behavior removed from
        /// its element stops closing anything.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AttachToItem();
        }

        /// <summary>
        /// Shared click handler; sender is the element the behavior is attached to.
        /// </summary>
        protected void AttachedFunction(object sender, RoutedEventArgs args)
        {
            if (sender is ItemToAttachTo attachedObj)
            {
                ItemToClose itemToClose = GetItemToClose(attachedObj);
                // Nothing is closed when no matching control is found.
                if (itemToClose != null)
                {
                    Close(itemToClose);
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            DetachFromItem();
        }
    }

    public abstract class CloseBehaviorFromContextMenuBase<ItemToAttachTo, ItemToClose> : CloseBehaviorBase<ItemToAttachTo, ItemToClose>
        where ItemToAttachTo : DependencyObject
        where ItemToClose : DependencyObject
    {
        protected override ItemToClose GetItemToClose(ItemToAttachTo itemToAttachTo)
        {
            // For items of a context menu, the menu's PlacementTarget is the element it was opened
            // from, and the search for the control to close starts there.
            var menu = itemToAttachTo.FindParent<System.Windows.Controls.ContextMenu>();
            if (menu != null)
                return menu.PlacementTarget.FindParent<ItemToClose>();
            // ItemToClose is a DependencyObject, so default is null; an item outside any context
            // menu closes nothing.
            return default(ItemToClose);
        }
    }

    /// <summary>
    /// Closes the in-ribbon gallery whose context menu holds the clicked menu item.
    /// </summary>
    public class CloseFluentInRibbonGalleryBehavior : CloseBehaviorFromContextMenuBase<Fluent.MenuItem, InRibbonGallery>
    {
        protected override void AttachToItem()
        {
            AssociatedObject.Click += AttachedFunction;
        }

        protected override void DetachFromItem()
        {
            AssociatedObject.Click -= AttachedFunction;
        }

        protected override void Close(InRibbonGallery itemToClose)
        {
            itemToClose.IsDropDownOpen = false;
        }
    }

    /// <summary>
    /// Closes the split button whose drop-down holds the clicked button.
    /// </summary>
    public class CloseFluentSplitButtonBehavior : CloseBehaviorBase<System.Windows.Controls.Button, SplitButton>
    {
        protected override void AttachToItem()
        {
            AssociatedObject.Click += AttachedFunction;
        }

        protected override void DetachFromItem()
        {
            AssociatedObject.Click -= AttachedFunction;
        }

        protected override void Close(SplitButton itemToClose)
        {
            itemToClose.IsDropDownOpen = false;
        }
    }

    /// <summary>
    /// Closes a split button inside a menu item (the menu item opens a context menu containing the split button).
    /// </summary>
    public class CloseFluentSplitButtonFromContextMenuBehavior : CloseBehaviorFromContextMenuBase<System.Windows.Controls.MenuItem, SplitButton>
    {
        protected override void AttachToItem()
        {
            AssociatedObject.Click += AttachedFunction;
        }

        protected override void DetachFromItem()
        {
            AssociatedObject.Click -= AttachedFunction;
        }

        protected override void Close(SplitButton itemToClose)
        {
            itemToClose.IsDropDownOpen = false;
        }
    }

    /// <summary>
    /// Marks right button presses as handled during the tunneling preview stage. As a result,
    /// handlers of the bubbling MouseRightButtonDown on the element and its children that don't ask
    /// for handled events are not called.
    /// </summary>
    public class RightClickHandledBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            var associatedObject = AssociatedObject;
            if (associatedObject != null)
            {
                associatedObject.PreviewMouseRightButtonDown += AttachedButton_PreviewMouseRightButtonDown;
            }
        }

        private void AttachedButton_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            var associatedObject = AssociatedObject;
            if (associatedObject != null)
            {
                associatedObject.PreviewMouseRightButtonDown -= AttachedButton_PreviewMouseRightButtonDown;
            }
        }
    }    
}
