/*
 * Sorts weight-set models by calibration due date on their DTO, earliest first, using the default
 * DateTime comparer; the shared Instance serves every sort without a new allocation.
 */
using System.Collections.Generic;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.SortComparers
{
	public class DateDueDateComparer: IComparer<IWeightSetModel>
	{
		public static readonly DateDueDateComparer Instance = new DateDueDateComparer();

		public int Compare(IWeightSetModel x, IWeightSetModel y)
		{
			if (x is null || y is null)
			{
				return 0;
			}

			return Comparer<System.DateTime>.Default.Compare(x.Dto.CalibrationDueDate, y.Dto.CalibrationDueDate);
		}
	}
}
