using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared
{
    /// <summary>
    /// Wrapper over data, allowing fixed number of items but changeable items.
    /// </summary>
    /// <typeparam name="T">Type of object stored.</typeparam>
    public class FixedCollection<T> : IChangeableCollection<T>
    {
        private T[] _array;

        public event EventHandler<CollectionValueSetEventArgs<T>> ValueChanging;
        public event EventHandler<CollectionValueSetEventArgs<T>> ValueChanged;

        public event EventHandler<CollectionValueSetManyEventArgs<T>> ManySetting;
        public event EventHandler<CollectionValueSetManyEventArgs<T>> ManySet;

        /// <summary>
        /// Creates new FixedCollection using given data.
        /// </summary>
        /// <param name="length">Length of the <paramref name="array"/>.</param>
        /// <param name="array">Array of data.</param>
        /// <exception cref="ArgumentNullException"><paramref name="array"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="length"/> does not match length of the <paramref name="array"/>.</exception>
        public FixedCollection(int? length, T[] array)
        {
            if (array == null) throw new ArgumentNullException(nameof(array));
            // A null length skips the check and accepts an array of any size, including an empty
            // one.
            if (length != null && array.Length != length) throw new ArgumentException("Not enough elements");

            // The caller's array is kept, not copied, so outside writes to it bypass the change
            // events.
            _array = array;
        }

        public T this[int i]
        {
            get => _array[i];
            set => SetValue(i, value);
        }

        public int Count => _array.Length;

        /// <summary>
        /// Sets all values of the collection at once to enhance performance.
        /// Raises <see cref="ManySetting"/> before and <see cref="ManySet"/> after the values are set.
        /// </summary>
        /// <param name="values">Values to be set.</param>
        /// <exception cref="ArgumentException"><paramref name="values"/> length differs from expected one.</exception>
        public void SetMany(params T[] values)
        {
            // A null values array fails here with NullReferenceException. Passing no arguments
            // gives an empty array, which is accepted only when this collection is empty.
            if (values.Length != _array.Length)
            {
                throw new ArgumentException($"Values length is different than expected. Expected {_array.Length}, got {values.Length}");
            }

            ManySetting?.Invoke(this, new CollectionValueSetManyEventArgs<T>(values));
            // The passed array replaces the storage as is, so the caller keeps a live reference to
            // it.
            _array = values;
            ManySet?.Invoke(this, new CollectionValueSetManyEventArgs<T>(values));
        }

        /// <summary>
        /// Creates new collection with empty default data elements.
        /// </summary>
        /// <param name="length">Length of the colleciton, wich will ve set to elements in the created collection.</param>
        /// <exception cref="ArgumentOutOfRangeException">Length is less or equal to zero.</exception>
        public FixedCollection(int length)
        {
            // Zero is rejected here even though the other constructor accepts an empty array.
            if (length <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            _array = new T[length];
        }

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>) _array).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _array.GetEnumerator();

        private void SetValue(int index, T value)
        {
            if (index < 0 || index >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Index outside of bounds of collection");
            }

            var oldValue = _array[index];
            // Handlers get a lazy preview of the contents with the new value swapped in. The
            // preview reads _array when enumerated, so it is only accurate during the
            // ValueChanging call.
            var e = new CollectionValueSetEventArgs<T>(index, oldValue, value, CreateNewCollection(_array, index, value));
            ValueChanging?.Invoke(this, e);
            // Storing e.NewValue rather than value lets a ValueChanging handler replace the value
            // being written.
            _array[index] = e.NewValue;
            // Unlike the preview, this passes the live array, so its contents keep changing after
            // the event.
            ValueChanged?.Invoke(this, new CollectionValueSetEventArgs<T>(index, oldValue, e.NewValue, _array));
        }

        /// <summary>
        /// Yields source with the element at index replaced. For example, {1,2,3}, index 1 and
        /// value 9 give {1,9,3}.
        /// </summary>
        private static IEnumerable<T> CreateNewCollection(IEnumerable<T> source, int index, T newValue)
        {
            int i = 0;

            foreach (var item in source)
            {
                yield return i == index ? newValue : item;
                i++;
            }
        }

        public T[] ToArray() => _array.ToArray();
    }
}
