/*
 * Sorts weight-set models by weight-set number on their DTO as plain strings with the default
 * comparer, so numbers compare as text, not numerically, and null comes first.
 */
using System.Collections.Generic;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.SortComparers
{
	public class WsNumberSortComparer : IComparer<IWeightSetModel>
	{
		public static readonly WsNumberSortComparer Instance = new WsNumberSortComparer();

		public int Compare(IWeightSetModel x, IWeightSetModel y)
		{
			if (x is null || y is null)
			{
				return 0;
			}

			return Comparer<string>.Default.Compare(x.Dto.WeightSetNumber, y.Dto.WeightSetNumber);
		}
	}
}
