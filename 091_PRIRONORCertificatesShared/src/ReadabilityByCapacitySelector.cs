using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared
{
    /// <summary>
    /// Implementation of <see cref="IReadabilitySelector"/> that assumes the selected index to be the one with capacity below load.
    /// </summary>
    public class ReadabilityByCapacitySelector : IReadabilitySelector
    {
        /// <summary>
        /// Stateless, so one shared instance can serve every collection.
        /// </summary>
        public static readonly IReadabilitySelector Default = new ReadabilityByCapacitySelector();

        /// <summary>
        /// Returns how many capacities lie strictly below load, at most the last index. For
        /// capacities {10, 50} and load 30 this gives 1, and load 10 gives 0. Empty input gives -1.
        /// </summary>
        public int GetReadabilityIndex(IEnumerable<(decimal Capacity, decimal D)> collection, decimal load)
        {
            var array = collection as IReadOnlyCollection<(decimal Capacity, decimal D)> ?? collection.ToArray();

            // Without the clamp, a load above every capacity would point one past the end.
            return Math.Min(array.Count - 1, array.Count(r => r.Capacity < load));
        }
    }
}
