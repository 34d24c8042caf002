/*
 * Sort enums for the weight-set list: a direction and the column to sort by. This SortDirection
 * has the same values as the view one but is a separate type.
 */
using PRIRONOR.Certificates.Common.Models;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets
{
	public enum SortDirection
	{
		None = 0,
		Ascending = 1,
		Descending = 2,
	}

	public enum WeightSetSortType
	{
		None = 0,
		Default = 1,
		Class = 2,
		WeightSetNumber = 3,
		CertificateNumber = 4,
		Description1 = 5,
		Description2 = 6,
		IssueDate = 7,
		DueDate = 8,
	}
}
