/*
 * Enumerates subsets of input items. WeightSetCombinationsNotHeavierThan searches index-ordered
 * subsets of weight sets breadth first. Each candidate is a WeightSetCombination node linked to
 * its parent and carrying a running total. It yields the subsets that fit under a weight cap and
 * stops at an exact hit. ItemCombinations yields every subset whose size falls in a range, one
 * size at a time, taken from GenerateCombinationsOfSize, which steps an index array through
 * lexicographic order.
 */
namespace PRIRONOR.Certificates.Shared.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.Certificates.Shared.Domain.WeightSetData;

    /// <summary>
    /// Collection extensions and helpers.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Generates weight basket collection the total nominal value of which does not exceed the <see paramref="maximumWeight"/>
        /// </summary>
        /// <param name="set">Weight baskets.</param>
        /// <param name="maximumWeight">Target weight.</param>
        /// <param name="minimumItems">Minimum weight sets in collection.</param>
        /// <param name="maximumItems">Maximum weight sets in collection.</param>
        /// <returns>Collection of weight basket collections.</returns>
        public static IEnumerable<IWeightSetCombination> WeightSetCombinationsNotHeavierThan(this IEnumerable<WeightSet> set, decimal maximumWeight, int minimumItems = 1, int maximumItems = int.MaxValue)
        {
            // Nodes store indexes into this array, so the input is read only once; an array
            // argument is used as it is.
            WeightSet[] weightBaskets = set as WeightSet[] ?? set.ToArray();
            // The length-squared figure only sets the queue's starting capacity; the queue grows
            // past it as needed.
            Queue<WeightSetCombination> queue = new Queue<WeightSetCombination>((int)Math.Pow(weightBaskets.Length, 2));
            // Root is the empty combination with index -1, so its children try every set from
            // index 0.
            queue.Enqueue(WeightSetCombination.Root);

            do
            {
                WeightSetCombination wsc = queue.Dequeue();
                // Children are queued after their parent, so dequeued lengths never decrease and
                // no later entry can be shorter than this one.
                if (wsc.Length > maximumItems)
                {
                    yield break;
                }

                bool added = false;
                // Extending only with sets after the last index used builds each subset once, in
                // ascending index order.
                for (int i = wsc.EquipmentIndex + 1; i < weightBaskets.Length; i++)
                {
                    WeightSet nb = weightBaskets[i];
                    if (wsc.TotalNominalInGrams + nb.TotalNominalInGrams <= maximumWeight)
                    {
                        WeightSetCombination item = new WeightSetCombination(wsc, nb, i);
                        // An exact hit within the size bounds ends the whole enumeration: for
                        // totals [5, 3, 2] and maximum 7, {5} tries 5+3=8 (too heavy) and then
                        // 5+2=7, so {5, 2} is the last result.
                        if (item.TotalNominalInGrams == maximumWeight && item.Length >= minimumItems && item.Length <= maximumItems)
                        {
                            yield return item;
                            yield break;
                        }

                        // An exact hit still short of minimumItems is queued here, so it can be
                        // extended further.
                        if (item.Length <= maximumItems)
                        {
                            queue.Enqueue(item);
                            added = true;
                        }
                    }
                }

                // Only candidates that no later-indexed set can extend are yielded: with maximum 6
                // the results are {5}, {2} and {3, 2}, where {2} qualifies merely because no set
                // follows index 2.
                if (!added && wsc.Length >= minimumItems && wsc.Length <= maximumItems)
                {
                    yield return wsc;
                }
            }
            while (queue.Count > 0);
        }

        /// <summary>
        /// Разбивает последовательность элементов на комбинации с помощью простого перебора внутренних элементов.
        /// </summary>
        /// <typeparam name="T">Тип элемента.</typeparam>
        /// <param name="set">Исходная последовательность.</param>
        /// <param name="minimumItems">Минимальное количество элементов в комбинации.</param>
        /// <param name="maximumItems">Максимальное количество элементов в комбинации.</param>
        /// <returns>Последовательность комбинаций элементов.</returns>
        public static IEnumerable<IEnumerable<T>> ItemCombinations<T>(this IEnumerable<T> set, int minimumItems = 1, int maximumItems = int.MaxValue)
        {
            T[] enumerable = set as T[] ?? set.ToArray();

            // A zero minimum yields nothing at all, not even the empty combination.
            if (minimumItems == 0)
            {
                yield break;
            }
            
            // After this cap, a minimum above the item count, or an empty input, yields nothing.
            maximumItems = Math.Min(maximumItems, enumerable.Length);

            for (int i = minimumItems; i <= maximumItems; i++)
            {
                foreach (IEnumerable<T> enums in GenerateCombinationsOfSize(enumerable, i))
                {
                    yield return enums;
                }
            }
        }

        /// <summary>
        /// Перебирает все комбинации элементов заданного размера.
        /// </summary>
        /// <typeparam name="T">Тип элемента.</typeparam>
        /// <param name="input">Исходный список.</param>
        /// <param name="expectedSize">Размер комбинации.</param>
        /// <returns>Последовательность комбинаций элементов.</returns>
        private static IEnumerable<IEnumerable<T>> GenerateCombinationsOfSize<T>(IReadOnlyList<T> input, int expectedSize)
        {
            // Indexes start at 0..k-1 and stay strictly increasing; the size must be from 1 to the
            // input count.
            int[] indexes = new int[expectedSize];
            for (int i = 0; i < indexes.Length; i++)
            {
                indexes[i] = i;
            }

            int inputTopIndex = input.Count - 1;

            while (true)
            {
                // A fresh array per result lets callers keep earlier combinations while
                // enumeration continues.
                T[] combination = new T[expectedSize];
                for (int i = 0; i < expectedSize; i++)
                {
                    combination[i] = input[indexes[i]];
                }

                yield return combination;

                if (indexes[indexes.Length - 1] != inputTopIndex)
                {
                    indexes[indexes.Length - 1]++;
                    continue;
                }

                // Because the indexes increase, the last one at the top and the first at n - k put
                // every position at its maximum, so all C(n, k) combinations have been produced.
                if (indexes[0] == input.Count - expectedSize)
                {
                    yield break;
                }

                // Otherwise bump the rightmost position still below its own maximum, top - n, and
                // reset the positions after it to consecutive values: for n = 4 and k = 2, {0, 3}
                // becomes {1, 2}, then {1, 3} and {2, 3}, six in all.
                for (int n = 0; n < indexes.Length; n++)
                {
                    int position = indexes.Length - (n + 1);
                    if (indexes[position] != inputTopIndex - n)
                    {
                        indexes[position]++;
                        for (int r = position; r < indexes.Length; r++)
                        {
                            indexes[r] = indexes[position] + r - position;
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Комбинация наборов гирь, построенная цепочкой от корневого узла.
        /// </summary>
        private sealed class WeightSetCombination : IWeightSetCombination
        {
            /// <summary>
            /// This empty sentinel holds no per-call state, so one instance serves all calls.
            /// </summary>
            public static readonly WeightSetCombination Root = new WeightSetCombination();

            /// <summary>
            /// Each node keeps only its newest set and a parent link, so combinations in the queue
            /// share their common prefixes.
            /// </summary>
            private readonly WeightSetCombination _parent;
            private readonly WeightSet _equipment;
            private readonly decimal _totalNominalInGrams;

            public WeightSetCombination(WeightSetCombination parent, WeightSet equipment, int equipmentIndex)
            {
                _parent = parent;
                _equipment = equipment;
                // The running total turns each weight check into a single field read instead of a
                // walk along the chain.
                _totalNominalInGrams = parent.TotalNominalInGrams + equipment.TotalNominalInGrams;
                EquipmentIndex = equipmentIndex;
                Length = parent.Length + 1;
            }

            private WeightSetCombination()
            {
                _totalNominalInGrams = default(decimal);
                _equipment = null;
                _parent = null;
                EquipmentIndex = -1;
                Length = 0;
            }

            public decimal TotalNominalInGrams
            {
                get { return _totalNominalInGrams; }
            }

            public int Length { get; }

            public int EquipmentIndex { get; }

            /// <summary>
            /// Walking up to Root fills the array newest set first, the reverse of index order;
            /// Length counts the nodes above Root, so every slot is filled.
            /// </summary>
            public WeightSet[] ToArray()
            {
                WeightSet[] result = new WeightSet[Length];
                WeightSetCombination current = this;
                int i = 0;
                while (current != null && !ReferenceEquals(current, Root))
                {
                    result[i] = current._equipment;
                    current = current._parent;
                    i++;
                }

                return result;
            }
        }
    }
}
