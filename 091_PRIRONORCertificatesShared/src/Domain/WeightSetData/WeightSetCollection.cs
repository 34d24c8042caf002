/*
 * Keeps weight-set usages in a dictionary keyed by weight-set number. It supports lookup by number
 * and by weight id, enumeration, and an in-place change of a set's used flag. `Replace` builds a
 * new collection from a fresh list of weight sets and carries over the used flags of sets that
 * were already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public class WeightSetCollection : IWeightSetCollection
    {
        /// <summary>
        /// Keys are `WeightSet.WeightSetNumber`. Each number appears at most once.
        /// </summary>
        private Dictionary<string, WeightSetUsage> _weightSets;

        private WeightSetCollection()
        {
            _weightSets = new Dictionary<string, WeightSetUsage>();
        }

        public WeightSetCollection(IEnumerable<WeightSetUsage> weights)
        {
            if (weights == null)
                throw new ArgumentNullException(nameof(weights));

            // `ToDictionary` throws if two usages share a weight-set number.
            _weightSets = weights.ToDictionary(x => x.WeightSet.WeightSetNumber);
        }

        public int Count => _weightSets.Count;

        /// <summary>
        /// Returns null for an unknown number. A null key makes `TryGetValue` throw.
        /// </summary>
        public WeightSetUsage? this[string weightSetNumber]
        {
            get
            {
                if (!_weightSets.TryGetValue(weightSetNumber, out var ws))
                    return null;
                return ws;
            }
        }

        public IEnumerator<WeightSetUsage> GetEnumerator()
        {
            return _weightSets.Values.GetEnumerator();
        }

        public bool TryFindWeight(WeightId weightId, out WeightSetItem item)
        {
            item = null;
            if (!_weightSets.TryGetValue(weightId.WeightSetNumber.Value, out var ws))
                return false;
            // The weight is matched by the whole `WeightId`, after the set has been found by its
            // number.
            item = ws.WeightSet.Elements.FirstOrDefault(x => x.WeightId == weightId);
            return item != null;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _weightSets.Values.GetEnumerator();
        }

        /// <summary>
        /// A shared instance with no sets.
        /// </summary>
        public static readonly WeightSetCollection Empty = new WeightSetCollection();

        /// <summary>
        /// Sets missing from `weightSets` are dropped. New sets take `used`, and existing ones keep
        /// their previous flag. For example, if set A was used and `used` is false, A stays used
        /// while a new set B is marked unused. This instance is not changed.
        /// </summary>
        public WeightSetCollection Replace(IEnumerable<WeightSet> weightSets, bool used)
        {
            if (weightSets == null)
                throw new ArgumentNullException(nameof(weightSets));
            return new WeightSetCollection(weightSets.Select(ws =>
                _weightSets.TryGetValue(ws.WeightSetNumber, out var done)
                    ? new WeightSetUsage(ws, done.Used)
                    : new WeightSetUsage(ws, used)));
        }

        /// <summary>
        /// Mutates this instance. An unchanged flag returns early, and the stored usage is replaced
        /// only when the flag differs.
        /// </summary>
        public void ChangeWeightSetUsage(string weightSetNumber, bool used)
        {
            if (string.IsNullOrEmpty(weightSetNumber))
                throw new ArgumentNullException(nameof(weightSetNumber));
            if (!_weightSets.TryGetValue(weightSetNumber, out var ws))
                throw new ArgumentOutOfRangeException("Weight set with number " + weightSetNumber + " not found");
            if (ws.Used == used)
                return;
            _weightSets[weightSetNumber] = new WeightSetUsage(ws.WeightSet, used);
        }
    }
}
