/*
 * Keeps capacity and D pairs sorted by ascending capacity, plus a cursor into them. A caller
 * starts at the pair chosen for a load, then steps to neighbouring pairs. The cursor stays -1
 * until InitializeWithLoad runs, and every member that reads or moves it throws
 * InvalidOperationException before that. InitializeWithLoad asks the IReadabilitySelector for a
 * start index, by default ReadabilityByCapacitySelector, and records the load so Clone can
 * reproduce the state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using PRIRONOR.TD.Contracts.Devices;
using Range = PRIRONOR.TD.Contracts.Devices.Range;

namespace PRIRONOR.Certificates.Shared
{
    /// <summary>
    /// Implementation of <see cref="IReadabilityCollection"/> which orders given collection by capacity and selects initial index according to given load.
    /// </summary>
    public class ReadabilityCollection : IReadabilityCollection
    {
        private readonly ReadOnlyCollection<(decimal Capacity, decimal D)> _ranges;
        private readonly IReadabilitySelector _selector;

        public ReadabilityCollection(IEnumerable<Range> ranges) : this(ranges, ReadabilityByCapacitySelector.Default)
        {

        }

        public ReadabilityCollection(IEnumerable<(decimal Capacity, decimal D)> ranges) : this(ranges, ReadabilityByCapacitySelector.Default)
        {

        }

        /// <summary>
        /// -1 marks the uninitialized state. Once initialized, the cursor stays within 0..Count-1
        /// because Next and Previous check availability first.
        /// </summary>
        private int _currentIndex = -1;

        public ReadabilityCollection(IEnumerable<Range> ranges, IReadabilitySelector selector)
        {
            _selector = selector ?? throw new ArgumentNullException(nameof(selector));

            // Range values are reduced to Capacity and D and materialized once, so later changes
            // to the source sequence are not seen. OrderBy is stable, so pairs with equal capacity
            // keep their input order.
            _ranges = new ReadOnlyCollection<(decimal Capacity, decimal D)>(ranges.Select(r => (r.Capacity, r.D)).OrderBy(r => r.Capacity).ToList());
        }

        public ReadabilityCollection(IEnumerable<(decimal Capacity, decimal D)> ranges, IReadabilitySelector selector)
        {
            _selector = selector ?? throw new ArgumentNullException(nameof(selector));

            _ranges = new ReadOnlyCollection<(decimal Capacity, decimal D)>(ranges.OrderBy(r => r.Capacity).ToList());
        }

        public decimal Current
        {
            get
            {
                if (_currentIndex == -1)
                {
                    throw new InvalidOperationException("Collection must be initialized first.");
                }

                // Only D is exposed. Capacity serves just for ordering and for choosing the start
                // index.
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

                // False at the last, highest-capacity pair. Next and PeekNext test this before
                // touching the list.
                return _currentIndex < _ranges.Count - 1;
            }
        }

        public bool IsInitialized => _currentIndex != -1;
        public decimal Load { get; private set; }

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

                // False at the first, lowest-capacity pair, guarding Previous and PeekPrevious.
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

        public void InitializeWithLoad(decimal load)
        {
            Load = load;
            // Example with the default selector and capacities 10, 50 and 100. Load 60 has two
            // capacities below it, giving index 2. Load 5 gives 0. Load 200 gives 3, capped to 2.
            // With no ranges, both caps give -1, so Load is set but IsInitialized stays false.
            _currentIndex = Math.Min(_selector.GetReadabilityIndex(_ranges, load), _ranges.Count - 1);
        }

        public object Clone()
        {
            // Passing the already sorted pairs re-sorts a copy without changing its order. The
            // selector instance is shared with the clone.
            var clone = new ReadabilityCollection(_ranges, _selector);

            if (IsInitialized)
            {
                clone.InitializeWithLoad(Load);
                // Overwriting the index after InitializeWithLoad keeps any Next or Previous steps
                // taken since initialization. The InitializeWithLoad call copies Load across.
                clone._currentIndex = _currentIndex;
            }

            return clone;
        }
        
        /// <summary>
        /// Create overloads only construct. CreateInitialized overloads also call
        /// InitializeWithLoad, and those without a selector use
        /// ReadabilityByCapacitySelector.Default.
        /// </summary>
        public static IReadabilityCollection Create(IEnumerable<Range> ranges) => new ReadabilityCollection(ranges);

        public static IReadabilityCollection Create(IEnumerable<(decimal Capacity, decimal D)> ranges) => new ReadabilityCollection(ranges);

        public static IReadabilityCollection Create(IEnumerable<Range> ranges, IReadabilitySelector selector) => new ReadabilityCollection(ranges, selector);
        
        public static IReadabilityCollection Create(IEnumerable<(decimal Capacity, decimal D)> ranges, IReadabilitySelector selector) => new ReadabilityCollection(ranges, selector);

        public static IReadabilityCollection CreateInitialized(IEnumerable<Range> ranges, decimal load)
        {
            var rc = new ReadabilityCollection(ranges);
            rc.InitializeWithLoad(load);
            return rc;
        }
        
        public static IReadabilityCollection CreateInitialized(IEnumerable<(decimal Capacity, decimal D)> ranges, decimal load)
        {
            var rc = new ReadabilityCollection(ranges);
            rc.InitializeWithLoad(load);
            return rc;
        }
        
        public static IReadabilityCollection CreateInitialized(IEnumerable<Range> ranges, decimal load, IReadabilitySelector selector)
        {
            var rc = new ReadabilityCollection(ranges, selector);
            rc.InitializeWithLoad(load);
            return rc;
        }
        
        public static IReadabilityCollection CreateInitialized(IEnumerable<(decimal Capacity, decimal D)> ranges, decimal load, IReadabilitySelector selector)
        {
            var rc = new ReadabilityCollection(ranges, selector);
            rc.InitializeWithLoad(load);
            return rc;
        }
    }
}
