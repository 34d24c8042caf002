/*
 * Sorts weight-set models by the Class enum on their DTO. The default enum comparer compares
 * underlying numeric values, not names. The shared Instance is used instead of allocating a
 * comparer per sort.
 */
using System.Collections.Generic;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;


namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.SortComparers
{
	public class ClassSortComparer: IComparer<IWeightSetModel>
	{
		public static readonly ClassSortComparer Instance = new ClassSortComparer();

		public int Compare(IWeightSetModel x, IWeightSetModel y)
		{
			if (x is null || y is null)
			{
				return 0;
			}

			return Comparer<PRIRONOR.Certificates.Shared.Enums.WeightSetClass>.Default.Compare(x.Dto.Class, y.Dto.Class);
		}
	}
}
