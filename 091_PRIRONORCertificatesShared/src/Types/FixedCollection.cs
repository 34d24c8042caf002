/*
 * Fixed-length array wrapper that raises events around every write. A single-element write goes
 * through SetValue: ValueChanging fires first with the old value, the proposed value and a preview
 * sequence, and a handler may replace NewValue. Whatever NewValue then holds is stored and
 * reported by ValueChanged. SetMany swaps the whole backing array after a length check, bracketed
 * by ManySetting and ManySet, so Count never changes after construction.
 */
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class FixedCollection<T> : IChangeableCollection<T>
    {
        /// <summary>
        /// The array is kept as given, not copied, so the caller's array and this collection share
        /// elements. A null length skips the length check.
        /// </summary>
        public FixedCollection(int? length, T[] array)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            if (length.HasValue && array.Length != length.Value)
            {
                throw new ArgumentException("Not enough elements");
            }

            _array = array;
        }

        public event EventHandler<CollectionValueSetEventArgs<T>> ValueChanging;

        public event EventHandler<CollectionValueSetEventArgs<T>> ValueChanged;

        public event EventHandler<CollectionValueSetManyEventArgs<T>> ManySetting;

        public event EventHandler<CollectionValueSetManyEventArgs<T>> ManySet;

        public T this[int i]
        {
            get => _array[i];
            set => SetValue(i, value);
        }

        public int Count => _array.Length;


        /// <summary>
        /// Replacing all values requires exactly Count items. The passed array itself becomes the
        /// backing store, so a ManySetting handler that changes the event args' Values does not
        /// change what is stored.
        /// </summary>
        public void SetMany(params T[] values)
        {
            if (values.Length != _array.Length)
            {
                throw new ArgumentException(
                    $"Values length is different than expected. Expected {_array.Length}, got {values.Length}");
            }

            ManySetting?.Invoke(this, new CollectionValueSetManyEventArgs<T>(values));

            _array = values;

            ManySet?.Invoke(this, new CollectionValueSetManyEventArgs<T>(values));
        }


        /// <summary>
        /// Creates default-filled storage of the given length and rejects zero or negative lengths.
        /// </summary>
        public FixedCollection(int length)
        {
            if (length <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            _array = new T[length];
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>) _array).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _array.GetEnumerator();
        }

        /// <summary>
        /// Example: with backing [a, b, c], this[1] = x raises ValueChanging with Index 1, OldValue
        /// b and NewValue x. If a handler sets NewValue to y, the array becomes [a, y, c] and
        /// ValueChanged reports y.
        /// </summary>
        private void SetValue(int index, T value)
        {
            if (index < 0 || index >= Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Index outside of bounds of collection");
            }

            var initialValue = _array[index];

            // The preview sequence is lazy: it reads the array only when enumerated and
            // substitutes the originally requested value at this index.
            var valueChangingArgs = new CollectionValueSetEventArgs<T>(index, initialValue, value,
                CreateNewCollection(_array, index, value));

            ValueChanging?.Invoke(this, valueChangingArgs);

            _array[index] = valueChangingArgs.NewValue;

            // ValueChanged receives the live backing array as NewValues, which already holds the
            // stored value.
            ValueChanged?.Invoke(this, new CollectionValueSetEventArgs<T>(index, initialValue, valueChangingArgs.NewValue, _array));
        }
        private T[] _array;


        private static IEnumerable<T> CreateNewCollection(IEnumerable<T> source, int index, T newValue)
        {
            var i = 0;
            foreach (var value in source)
            {
                yield return i == index ? newValue : value;
                i++;
            }
        }


        [NotNull]
        public T[] ToArray()
        {
            // Returns a copy, so changes to the result do not reach the collection.
            return _array.ToArray();
        }
    }

    /// <summary>
    /// Event data for a single-element write. NewValue is settable so that ValueChanging handlers
    /// can substitute the value that gets stored.
    /// </summary>
    public class CollectionValueSetEventArgs<T> : EventArgs
    {
        public T NewValue { get; set; }

        public IEnumerable<T> NewValues { get; }

        public int Index { get; }

        public T OldValue { get; }

        public CollectionValueSetEventArgs(int index, T oldValue, T newValue, IEnumerable<T> newValues)
        {
            Index = index;
            OldValue = oldValue;
            NewValue = newValue;
            NewValues = newValues;
        }
    }

    public class CollectionValueSetManyEventArgs<T> : EventArgs
    {
        public IEnumerable<T> Values { get; set; }

        public CollectionValueSetManyEventArgs(IEnumerable<T> values)
        {
            Values = values;
        }
    }
}
