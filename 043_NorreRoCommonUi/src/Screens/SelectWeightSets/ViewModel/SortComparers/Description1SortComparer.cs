/*
 * Sorts weight-set models by the first description on their DTO, using the default string
 * comparer, so a null description sorts before any text; the shared Instance serves every sort.
 */
using System.Collections.Generic;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;


namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.SortComparers
{
	public class Description1SortComparer: IComparer<IWeightSetModel>
	{
		public static readonly Description1SortComparer Instance = new Description1SortComparer();

		public int Compare(IWeightSetModel x, IWeightSetModel y)
		{
			if (x is null || y is null)
			{
				return 0;
			}

			return Comparer<string>.Default.Compare(x.Dto.Description1, y.Dto.Description1);
		}
	}
}
