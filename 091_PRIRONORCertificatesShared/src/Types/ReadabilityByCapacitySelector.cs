/*
 * The range index is the number of capacities below the load, capped at the last index. With
 * ascending capacities [10, 50, 100], a load of 30 gives 1 and a load of 200 gives 2.
 */
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class ReadabilityByCapacitySelector : IReadabilitySelector
    {
        public static readonly IReadabilitySelector Default = new ReadabilityByCapacitySelector();

        public int GetReadabilityIndex(System.Collections.Generic.IEnumerable<(decimal Capacity, decimal D)> collection, decimal load)
        {
            var source = collection as System.Collections.Generic.IReadOnlyCollection<(decimal Capacity, decimal D)> ?? collection.ToArray();
            return System.Math.Min(source.Count - 1, source.Count(r => r.Capacity < load));
        }
    }
}
