/*
 * Gives the default ordering of weight-set models as a chain of tie-breakers: primary sets first,
 * then sets with an explicit order, then by message severity, and finally by issue date, earliest
 * first.
 */
using System;
using System.Collections.Generic;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;


namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.SortComparers
{
	public class DefaultComparer: IComparer<IWeightSetModel>
	{
		public static readonly DefaultComparer Instance = new DefaultComparer();

		public int Compare(IWeightSetModel x, IWeightSetModel y)
		{
			if (x is null || y is null)
			{
				return 0;
			}

			// A primary set sorts first: the arguments are swapped so true sorts ahead of false,
			// and two primary sets compare equal.
			if (x.Dto.IsPrimary || y.Dto.IsPrimary)
			{
				return Comparer<bool>.Default.Compare(y.Dto.IsPrimary, x.Dto.IsPrimary);
			}

			// A missing order counts as int.MaxValue, so ordered sets come first; for example, 2
			// against null compares 2 with int.MaxValue and gives -1.
			if (x.Dto.Order is not null || y.Dto.Order is not null)
			{
				return Comparer<int>.Default.Compare(x.Dto.Order ?? int.MaxValue, y.Dto.Order ?? int.MaxValue);
			}

			// When both have messages, lower severity sorts earlier, and equal severities fall
			// back to issue date.
			if (x.MessageSeverity is not null && y.MessageSeverity is not null)
			{
				return x.MessageSeverity != y.MessageSeverity
					? Comparer<PRIRONOR.Certificates.DDD.Core.Opinions.OpinionSeverity>.Default.Compare(x.MessageSeverity.Value, y.MessageSeverity.Value)
					: Comparer<DateTime>.Default.Compare(x.Dto.IssueDate, y.Dto.IssueDate);
			}

			// A model with messages sorts after one without.
			if (x.MessageSeverity is not null)
			{
				return 1;
			}

			if (y.MessageSeverity is not null)
			{
				return -1;
			}

			return Comparer<DateTime>.Default.Compare(x.Dto.IssueDate, y.Dto.IssueDate);
		}
	}
}
