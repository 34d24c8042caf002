/*
 * Keeps a private list of IChangeable elements and forwards the IList operations to it, while
 * keeping each element's AfterChange and ElementChanged subscriptions in step with its membership.
 * Add, Insert and the indexer setter attach the collection's handlers, and Remove, RemoveAt, Clear
 * and replacement through the indexer detach them. Events raised by any element are re-raised by
 * the collection, with the collection as sender, through its own event sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
	public class ChangeableCollection<T> : IChangeable, IList<T>
	where T : IChangeable
	{
		/// <summary>
		/// Each stored occurrence carries one subscription, so an item added twice is subscribed
		/// twice and Remove of one occurrence detaches one pair of handlers.
		/// </summary>
		private readonly IList<T> _internalList = new List<T> ();

		public IEnumerator<T> GetEnumerator ()
		{
			return _internalList.GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
        
		// Changeable implementation

		private readonly WeakEventSource<ElementChangedEventArgs> _elementChangedEventSource = new WeakEventSource<ElementChangedEventArgs>();

		/// <summary>
		/// Handlers are kept by the event source rather than in a delegate field, and Raise invokes
		/// them.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs> ElementChanged
		{
			add { _elementChangedEventSource.Subscribe(value); }
			remove { _elementChangedEventSource.Unsubscribe(value); }
		}

		private readonly WeakEventSource<AfterChangeEventArgs> _afterChangEventSource = new WeakEventSource<AfterChangeEventArgs>();
		public event EventHandler<AfterChangeEventArgs> AfterChange
		{
			add { _afterChangEventSource.Subscribe (value); }
			remove { _afterChangEventSource.Unsubscribe (value); }
		}

		private void AddEvent (IChangeable item)
		{
			item.AfterChange += AfterItemChange;
			item.ElementChanged += Item_ElementChanged;
		}

		/// <summary>
		/// The element's args are passed through IncludeElements(this) before re-raising, so
		/// listeners get the collection-adjusted args rather than the element's originals.
		/// </summary>
		private void Item_ElementChanged (object sender, ElementChangedEventArgs e)
		{
			_elementChangedEventSource.Raise(this, e.IncludeElements(this));
		}

		private void RemoveEvent (IChangeable item)
		{
			item.AfterChange -= AfterItemChange;
			item.ElementChanged -= Item_ElementChanged;
		}

		/// <summary>
		/// The args are forwarded unchanged, and only the sender becomes the collection.
		/// </summary>
		private void AfterItemChange (object sender, AfterChangeEventArgs e)
		{
			_afterChangEventSource.Raise (this, e);
		}

		/// <summary>
		/// A null item is rejected before the list changes, and a stored item is subscribed only
		/// after the list accepts it.
		/// </summary>
		public void Add (T item)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item)); 
			
			_internalList.Add (item);
			AddEvent (item);
		}

		public void Clear ()
		{
			// Handlers must be detached while the elements are still reachable, because after the
			// list is cleared nothing can unsubscribe them.
			foreach (T item in _internalList)
				RemoveEvent (item);
			_internalList.Clear ();
		}

		public bool Contains (T item)
		{
			return _internalList.Contains (item);
		}

		public void CopyTo (T[] array, int arrayIndex)
		{
			_internalList.CopyTo (array, arrayIndex);
		}

		public bool Remove (T item)
		{
			bool success = _internalList.Remove (item);
			// Handlers are detached only if the item was actually found and removed.
			if (success) RemoveEvent (item);
			return success;
		}

		public int Count => _internalList.Count;

		public bool IsReadOnly => _internalList.IsReadOnly;

		public int IndexOf (T item)
		{
			return _internalList.IndexOf (item);
		}

		public void Insert (int index, T item)
		{
			_internalList.Insert (index, item);
			AddEvent (item);
		}

		public void RemoveAt (int index)
		{
			// The element is read before removal, because afterwards it can no longer be reached
			// by index; an invalid index throws here before anything changes.
			T element = _internalList [index];
			RemoveEvent (element);
			_internalList.RemoveAt (index);
		}

		public T this[int index]
		{
			get { return _internalList [index]; }
			set
			{
				// Reading the old element throws on an invalid index before any subscription
				// changes; otherwise the old element is detached, the new one attached, and then
				// it is stored.
				RemoveEvent(_internalList[index]);
				AddEvent(value);
				_internalList[index] = value;
			}
		}
    }
}
