/*
 * Sort order for a column; None means no sorting is applied.
 */
namespace NorreRo.CommonUi.Screens.SelectWeightsets.View.AllWeightsets
{
	public enum SortDirection
	{
		None = 0,
		Ascending = 1,
		Descending = 2,
	}
}
