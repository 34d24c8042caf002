/*
 * Pairs an optional weight-set class with the text shown for it and builds the list offered in the
 * class picker. That list is created lazily and holds Empty first, with a null class and a
 * translated label, then one entry per WeightSetClass value. Equality and hashing use Class only,
 * so DisplayName never affects comparisons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets
{
	public readonly struct WeightSetClassInfo : IEquatable<WeightSetClassInfo>
	{
		public WeightSetClassInfo(WeightSetClass? @class, string displayName)
		{
			Class = @class;
			DisplayName = displayName;
		}

		public WeightSetClass? Class { get; }

		public string DisplayName { get; }

		public bool Equals(WeightSetClassInfo other)
		{
			// Two infos with different display names but the same class are equal, and two with
			// null classes are equal too.
			return Class == other.Class;
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
			{
				return false;
			}

			return obj is WeightSetClassInfo other && Equals(other);
		}

		public override int GetHashCode()
		{
			// Uses the nullable's own hash, so Empty (null class) hashes to zero.
			return Class.GetHashCode();
		}

		public static ReadOnlyCollection<WeightSetClassInfo> Collection { get { return LazyInitializer.Value; } }

		private static readonly Lazy<ReadOnlyCollection<WeightSetClassInfo>> LazyInitializer = new Lazy<ReadOnlyCollection<WeightSetClassInfo>>(Init);

		/// <summary>
		/// Runs on first access to Collection, after static initialization has set Empty, even
		/// though Empty is declared below. Class entries follow in the order Enum.GetValues returns
		/// them, labelled by WeightSetClassEnumConverter.
		/// </summary>
		private static ReadOnlyCollection<WeightSetClassInfo> Init()
		{
			var rs = new List<WeightSetClassInfo>();

			rs.Add(Empty);

			foreach (var @class in (WeightSetClass[])Enum.GetValues(typeof(WeightSetClass)))
			{
				rs.Add(new WeightSetClassInfo(@class, WeightSetClassEnumConverter.Instance.ConvertToString(@class)));
			}
			return new ReadOnlyCollection<WeightSetClassInfo>(rs);
		}

		public static readonly WeightSetClassInfo Empty = new WeightSetClassInfo(null, new NorreRo.CommonUi.Screens.SelectWeightSets.AllWeightSetsTranslations().EmptyWeightSetClass);

		public static bool operator ==(WeightSetClassInfo left, WeightSetClassInfo right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(WeightSetClassInfo left, WeightSetClassInfo right)
		{
			return !(left == right);
		}
	}
}
