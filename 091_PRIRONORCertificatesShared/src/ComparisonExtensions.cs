/*
 * Gives ITestLoad value-style equality and hashing. Two loads are equal when their test load
 * value, Cmv and Filled flag match and their used weight ids form the same set, in any order.
 * TestLoadGetHashCode stays consistent with that equality by hashing the distinct id hashes in
 * sorted order, combined through GetSequenceHashCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared
{
	public static class ComparisonExtensions
	{
		public static bool TestLoadEquals(this ITestLoad load, ITestLoad other)
		{
			if (load == null)
			{
				throw new ArgumentNullException(nameof(load));
			}

			if (other == null)
			{
				return false;
			}

			// A null id list never equals a non-null one, even an empty one.
			if (load.UsedWeightIds == null && other.UsedWeightIds != null || load.UsedWeightIds != null && other.UsedWeightIds == null)
			{
				return false;
			}

			// This checks that every id of each list occurs in the other, so the order is
			// not compared.
			if (load.UsedWeightIds != null && other.UsedWeightIds != null && (!load.UsedWeightIds.All(x => other.UsedWeightIds.Any(y => x.Equals(y))) || !other.UsedWeightIds.All(y => load.UsedWeightIds.Any(x => x.Equals(y)))))
			{
				return false;
			}

			if (load.TestLoadValue.Equals(other.TestLoadValue) && load.Cmv.Equals(other.Cmv) && load.Filled == other.Filled)
			{
				return true;
			}

			return false;
		}

		public static int TestLoadGetHashCode(this ITestLoad load)
		{
			if (load == null)
			{
				throw new ArgumentNullException(nameof(load));
			}

			// The ids are hashed as a set, ignoring order and repeats, as the equality above does.
			return HashCodeHelper.GetHashCode(load.Cmv, load.Filled, load.TestLoadValue, load.UsedWeightIds == null ? 0 : load.UsedWeightIds.Select(x => Equals(x, null) ? 0 : x.GetHashCode()).Distinct().OrderBy(h => h).GetSequenceHashCode());
		}

		/// <summary>
		/// Order-sensitive hash: starting from the seed, each element multiplies the running value
		/// by 397 and adds the element's hash. Null or default items add 0. A null list returns 0,
		/// and an empty list returns the seed.
		/// </summary>
		public static int GetSequenceHashCode<TItem>(this IEnumerable<TItem> list)
		{
			if (list == null)
			{
				return 0;
			}

			const int seedPrime = 757602046;
			const int multiplierPrime = 397;
			return list.Aggregate(seedPrime, (current, item) => (current * multiplierPrime) + (Equals(item, default(TItem)) ? 0 : item.GetHashCode()));
		}
	}
}
