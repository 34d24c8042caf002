/*
 * A behavior that scrolls a ListBox back to its first item whenever its Items collection raises a
 * Reset. It subscribes when attached and unsubscribes when detached.
 */
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace NorreRo.Core.Common
{
    public sealed class ScrollIntoViewBehavior : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            if (AssociatedObject?.Items is INotifyCollectionChanged collection)
			{
				collection.CollectionChanged += ItemsCollectionChanged;
			}
        }

        private void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A non-negative CurrentPosition is required before item 0 is read, so an empty
                // collection is not scrolled.
                if (sender is ItemCollection coll && coll.CurrentPosition >= 0)
                {
                    AssociatedObject.ScrollIntoView(coll.GetItemAt(0));
                }
            } 
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject?.Items is INotifyCollectionChanged collection)
			{
				collection.CollectionChanged -= ItemsCollectionChanged;
			}
        }
    }
}
