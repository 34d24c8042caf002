/*
 * Cursor over (capacity, D) ranges held in ascending capacity order, used to pick a D for a load
 * and then step to smaller or larger ranges. A new collection is uninitialized, with index -1.
 * InitializeWithLoad asks the selector for an index and clamps it to the last range. After that,
 * Current, the Peek methods and Next/Previous work; before it, they all throw
 * InvalidOperationException. The ranges and the selector are fixed at construction, and only the
 * cursor and Load change.
 */
using JetBrains.Annotations;
using PRIRONOR.TD.Contracts.Devices;
using Range = PRIRONOR.TD.Contracts.Devices.Range;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class ReadabilityCollection : IReadabilityCollection
    {
        private ReadOnlyCollection<(decimal Capacity, decimal D)> _ranges;
        private IReadabilitySelector _selector;
        /// <summary>
        /// -1 marks the uninitialized state that every navigation member checks.
        /// </summary>
        private int _currentIndex = -1;


        public decimal Current
        {
            get
            {
                if (_currentIndex == -1)
                {
                    throw new InvalidOperationException("Collection must be initialized first.");
                }

                return _ranges[_currentIndex].D;
            }
        }

        public bool IsNextAvailable
        {
            get
            {
                if (_currentIndex == -1)
                {
                    throw new InvalidOperationException("Collection must be initialized first.");
                }

                return _currentIndex < _ranges.Count - 1;
            }
        }

        public bool IsInitialized => _currentIndex != -1;
        public decimal Load { get; private set; }

        /// <summary>
        /// Without a selector, the capacity-based default is used.
        /// </summary>
        public ReadabilityCollection(IEnumerable<Range> ranges) : this(ranges, ReadabilityByCapacitySelector.Default) { }
        public ReadabilityCollection(IEnumerable<(decimal Capacity, decimal D)> ranges) : this(ranges, ReadabilityByCapacitySelector.Default) { }

        public ReadabilityCollection(IEnumerable<Range> ranges, [NotNull]IReadabilitySelector selector)
        {
            _selector = selector ?? throw new ArgumentNullException(nameof(selector));
            // Range values are projected to tuples and sorted by capacity. OrderBy is stable, so
            // ranges with equal capacity keep their input order, and the resulting list is a fresh
            // copy independent of the source.
            _ranges = new ReadOnlyCollection<(decimal Capacity, decimal D)>(
               ranges.Select(r => (r.Capacity, r.D)).OrderBy(r => r.Capacity).ToList());
        }

        public ReadabilityCollection(IEnumerable<(decimal Capacity, decimal D)> ranges, [NotNull]IReadabilitySelector selector)
        {
            _selector = selector ?? throw new ArgumentNullException(nameof(selector));
            // Item1 is Capacity, so this sorts the same way as the Range overload.
            _ranges = new ReadOnlyCollection<(decimal Capacity, decimal D)>(
                ranges.OrderBy(r => r.Item1).ToList());
        }

        /// <summary>
        /// Returns the D of the next larger range without moving the cursor.
        /// </summary>
        public decimal PeekNext()
        {
            if (_currentIndex == -1)
            {
                throw new InvalidOperationException("Collection must be initialized first.");
            }

            if (!IsNextAvailable)
            {
                throw new InvalidOperationException("Next value is unavailable.");
            }

            return _ranges[_currentIndex + 1].D;
        }

        /// <summary>
        /// Moves one range towards larger capacity. At the last range it throws instead of staying
        /// put.
        /// </summary>
        public void Next()
        {
            if (_currentIndex == -1)
            {
                throw new InvalidOperationException("Collection must be initialized first.");
            }

            if (!IsNextAvailable)
            {
                throw new InvalidOperationException("Next value is unavailable.");
            }

            _currentIndex++;
        }

        public bool IsPreviousAvailable
        {
            get
            {
                if (_currentIndex == -1)
                {
                    throw new InvalidOperationException("Collection must be initialized first.");
                }

                return _currentIndex > 0;
            }
        }

        public decimal PeekPrevious()
        {
            if (_currentIndex == -1)
            {
                throw new InvalidOperationException("Collection must be initialized first.");
            }

            if (!IsPreviousAvailable)
            {
                throw new InvalidOperationException("Previous value is unavailable.");
            }

            return _ranges[_currentIndex - 1].D;
        }

        /// <summary>
        /// Moves one range towards smaller capacity. At the first range it throws.
        /// </summary>
        public void Previous()
        {
            if (_currentIndex == -1)
            {
                throw new InvalidOperationException("Collection must be initialized first.");
            }

            if (!IsPreviousAvailable)
            {
                throw new InvalidOperationException("Previous value is unavailable.");
            }

            _currentIndex--;
        }

        /// <summary>
        /// Example with capacities [10, 50, 100] and the default selector: a load of 30 gives index
        /// 1, so Current is the D of the 50 range. With no ranges, Count - 1 is -1, so the index
        /// stays -1 and the collection remains uninitialized. Only the upper end of the selector's
        /// result is capped here.
        /// </summary>
        public void InitializeWithLoad(decimal load)
        {
            Load = load;
            _currentIndex = Math.Min(_selector.GetReadabilityIndex(_ranges, load), _ranges.Count-1);
        }

        /// <summary>
        /// The clone re-sorts a copy of the ranges and shares the selector. If this collection is
        /// initialized, the clone gets the same Load and then the exact cursor position, so moves
        /// made with Next or Previous after initialization carry over. Later moves on either object
        /// do not affect the other.
        /// </summary>
        public object Clone()
        {
            var clone = new ReadabilityCollection(_ranges, _selector);

            if (IsInitialized)
            {
                clone.InitializeWithLoad(Load);
                clone._currentIndex = _currentIndex;
            }

            return clone;
        }


        [NotNull]
        public static IReadabilityCollection Create([NotNull]IEnumerable<Range> ranges)
        {
            return new ReadabilityCollection(ranges);
        }
        
        [NotNull]
        public static IReadabilityCollection Create([NotNull]IEnumerable<(decimal Capacity, decimal D)> ranges)
        {
            return new ReadabilityCollection(ranges);
        }

        [NotNull]
        public static IReadabilityCollection Create([NotNull]IEnumerable<Range> ranges, IReadabilitySelector selector)
        {
            return new ReadabilityCollection(ranges, selector);
        }
        
        [NotNull]
        public static IReadabilityCollection Create([NotNull]IEnumerable<(decimal Capacity, decimal D)> ranges, IReadabilitySelector selector)
        {
            return new ReadabilityCollection(ranges, selector);
        }

        /// <summary>
        /// CreateInitialized constructs the collection with the default or the given selector and
        /// then calls InitializeWithLoad, so the result is ready unless ranges is empty. A null
        /// selector throws ArgumentNullException from the constructor.
        /// </summary>
        [NotNull]
        public static IReadabilityCollection CreateInitialized([NotNull]IEnumerable<Range> ranges, decimal load)
        {
            var c = new ReadabilityCollection(ranges);
            c.InitializeWithLoad(load);
            return c;
        }

        [NotNull]
        public static IReadabilityCollection CreateInitialized([NotNull]IEnumerable<(decimal Capacity, decimal D)> ranges, decimal load)
        {
            var c = new ReadabilityCollection(ranges);
            c.InitializeWithLoad(load);
            return c;
        }

        [NotNull]
        public static IReadabilityCollection CreateInitialized([NotNull]IEnumerable<Range> ranges, decimal load, IReadabilitySelector selector)
        {
            var c = new ReadabilityCollection(ranges, selector);
            c.InitializeWithLoad(load);
            return c;
        }

        [NotNull]
        public static IReadabilityCollection CreateInitialized([NotNull]IEnumerable<(decimal Capacity, decimal D)> ranges, decimal load, IReadabilitySelector selector)
        {
            var c = new ReadabilityCollection(ranges, selector);
            c.InitializeWithLoad(load);
            return c;
        }
    }
}
