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

			// A null list on only one side counts as unequal; nulls on both sides are allowed.
			if (load.UsedWeightIds == null && other.UsedWeightIds != null || load.UsedWeightIds != null && other.UsedWeightIds == null)
			{
				return false;
			}

			// This checks only that every id of load occurs in other, so the order and any extra
			// ids in other are not compared.
			if (load.UsedWeightIds != null && other.UsedWeightIds != null && !load.UsedWeightIds.All(x => other.UsedWeightIds.Any(y => x.Equals(y))))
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

			// The sequence hash depends on order while the equality above does not, so equal loads
			// with reordered ids can hash differently.
			return HashCodeHelper.GetHashCode(load.Cmv, load.Filled, load.TestLoadValue, GetSequenceHashCode(load.UsedWeightIds));
		}

		public static int GetSequenceHashCode<TItem>(this IEnumerable<TItem> list)
		{
			if (list == null)
			{
				return 0;
			}

			const int seedPrime = 757602046;
			const int multiplierPrime = 397;
			// Null items contribute 0; unchecked int overflow wraps, which is fine for a hash.
			return list.Aggregate(seedPrime, (current, item) => (current * multiplierPrime) + (Equals(item, default(TItem)) ? 0 : item.GetHashCode()));
		}
	}
}
