/*
 * Searches weight sets for subsets whose summed nominal mass stays within a limit, and lists plain
 * combinations of any collection. WeightSetCombinationsNotHeavierThan grows subsets breadth-first
 * through a queue of immutable WeightSetCombination nodes. Each node links to its parent and
 * records the last index it used, so items are added only in ascending index order and no subset
 * is built twice. ItemCombinations yields every combination for each size from minimumItems
 * upward, handing each size to GenerateCombinationsOfSize, which steps an index array in
 * lexicographic order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Extensions;

namespace PRIRONOR.Certificates.Shared
{
	public static class CollectionExtensions
	{
		/// <summary>
		/// Each node adds one weight set to its parent's subset and caches the running total and
		/// the length. Root is the single shared empty subset with index -1, so scanning from it
		/// starts at index 0.
		/// </summary>
		private sealed class WeightSetCombination : IWeightSetCombination
		{
			public static readonly WeightSetCombination Root = new WeightSetCombination();

			private readonly WeightSetCombination _parent;
			private readonly WeightSetDto _equipment;
			private readonly decimal _totalNominalInGrams;

			public WeightSetCombination(WeightSetCombination parent, WeightSetDto equipment, int equipmentIndex)
			{
				_parent = parent;
				_equipment = equipment;
				_totalNominalInGrams = parent.TotalNominalInGrams + equipment.TotalNominalInGrams;
				EquipmentIndex = equipmentIndex;
				Length = parent.Length + 1;
			}

			private WeightSetCombination()
			{
				_totalNominalInGrams = decimal.Zero;
				EquipmentIndex = -1;
				Length = 0;
			}

			public decimal TotalNominalInGrams => _totalNominalInGrams;

			public int Length { get; }

			public int EquipmentIndex { get; }

			/// <summary>
			/// Walks from this node back to Root, so weight sets come out last-added first, in
			/// descending index order; the chain Root→[0]→[2] gives [set2, set0].
			/// </summary>
			public WeightSetDto[] ToArray()
			{
				var result = new WeightSetDto[Length];
				var combination = this;
				var i = 0;
				while (combination != null && combination != Root)
				{
					result[i] = combination._equipment;
					combination = combination._parent;
					i += 1;
				}

				return result;
			}
		}

		/// <summary>
		/// Queue order is FIFO and each child is one item longer than its parent, so subsets are
		/// examined in non-decreasing length. A subset is yielded only when none of its children
		/// was queued. Example with weights 1 and 2 and limit 5: Root queues [1] and [2]; [1]
		/// queues [1,2]; [2] has no later index, so it is yielded; [1,2] then has no children and
		/// is yielded.
		/// </summary>
		public static IEnumerable<IWeightSetCombination> WeightSetCombinationsNotHeavierThan(
			this IEnumerable<WeightSetDto> set,
			decimal maximumWeight,
			int minimumItems = 1,
			int maximumItems = int.MaxValue)
		{
			//now selects and returns any combination of items which weight is not heavier than required
			var weightBaskets = set as WeightSetDto[] ?? set.ToArray();
			// Only a capacity hint; the queue grows past it if needed.
			var combinationsQueue = new Queue<WeightSetCombination>((int)Math.Pow(weightBaskets.Length, 2));
			combinationsQueue.Enqueue(WeightSetCombination.Root);
			do
			{
				var parent = combinationsQueue.Dequeue();
				if (parent.Length > maximumItems)
				{
					break;
				}

				var parentTerminal = false;
				for (var i = parent.EquipmentIndex + 1; i < weightBaskets.Length; ++i)
				{
					var weightBasket = weightBaskets[i];
					// An item that would exceed the limit is skipped, but later indexes are still
					// tried.
					if (parent.TotalNominalInGrams + weightBasket.TotalNominalInGrams > maximumWeight)
					{
						continue;
					}

					var combination = new WeightSetCombination(parent, weightBasket, i);
					// An exact hit at an allowed size ends the whole enumeration with that one
					// subset, after any subsets already yielded.
					if (combination.TotalNominalInGrams == maximumWeight
					    && combination.Length >= minimumItems
					    && combination.Length <= maximumItems)
					{
						yield return combination;
						yield break;
					}

					if (combination.Length <= maximumItems)
					{
						combinationsQueue.Enqueue(combination);
						parentTerminal = true;
					}
				}

				// Root has Length 0, so it is yielded only when minimumItems is 0 or less.
				if (!parentTerminal && parent.Length >= minimumItems && parent.Length <= maximumItems)
				{
					yield return parent;
				}
			} while (combinationsQueue.Count > 0);
		}

		/// <summary>
		/// Yields nothing when minimumItems is 0 or the input is empty. Sizes never exceed the
		/// input length.
		/// </summary>
		public static IEnumerable<IEnumerable<T>> ItemCombinations<T>(
			this IEnumerable<T> set,
			int minimumItems = 1,
			int maximumItems = int.MaxValue)
		{
			//build all combinations of different length combination in ascending order by their length
			var input = set as T[] ?? set.ToArray();
			if (minimumItems == 0)
			{
				yield break;
			}

			var max = Math.Min(maximumItems, input.Length);
			for (var resultingArraySize = minimumItems; resultingArraySize <= max; ++resultingArraySize)
			{
				foreach (var combination in GenerateCombinationsOfSize(input, resultingArraySize))
				{
					yield return combination;
				}
			}
		}

		/// <summary>
		/// Emits index tuples in lexicographic order. For 4 items and size 2 the order is 01, 02,
		/// 03, 12, 13, 23. After 03, position 1 is at its maximum of 3 and is skipped. Position 0
		/// is then raised to 1 and the next position is reset to 2. The loop stops once indexes[0]
		/// equals Count − size and the last index is at the top.
		/// </summary>
		private static IEnumerable<IEnumerable<T>> GenerateCombinationsOfSize<T>(IReadOnlyList<T> input, int expectedSize)
		{
			// helper array that tells us which element to pick from the input
			var indexes = new int[expectedSize];

			// build first combination: 0, 1, 2, ...
			for (var i = 0; i < indexes.Length; ++i)
			{
				indexes[i] = i;
			}

			var inputTopIndex = input.Count - 1;
			for (;;)
			{
				// output current combination
				var combination = new T[expectedSize];
				// A fresh array is built for every result, so callers may keep earlier
				// combinations.
				for (var i = 0; i < expectedSize; ++i)
				{
					combination[i] = input[indexes[i]];
				}

				yield return combination;

				// find position to update
				if (indexes[indexes.Length - 1] < inputTopIndex)
				{
					indexes[indexes.Length - 1]++;
				}
				else
				{
					if (indexes[0] == input.Count - expectedSize)
					{
						break;
					}

					for (var i = 0; i < indexes.Length; ++i)
					{
						var revi = indexes.Length - (i + 1);
						// The position i places from the end can hold at most inputTopIndex − i.
						// Positions already at that ceiling are skipped.
						if (indexes[revi] >= inputTopIndex - i)
						{
							continue;
						}

						indexes[revi]++;
						for (var j = revi; j < indexes.Length; ++j)
						{
							// Resets the trailing positions to consecutive values after the one
							// just increased.
							indexes[j] = indexes[revi] + j - revi;
						}

						break;
					}
				}
			}
		}
	}
}
