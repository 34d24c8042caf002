/*
 * Compares two consecutive readings for the generic validator, which swaps the arguments to check
 * a decreasing run.
 */
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Acc.ViewModels.Tests
{
	public class ErrorOfIndicationTestViewModelReadingItemValidator :
		 ErrorOfIndicationTestViewModelReadingItemGenericValidator<ErrorOfIndicationTestViewModel.ReadingItem>
	{
		public static bool IncrementalCheck(
			ErrorOfIndicationTestViewModel.IReadingItem prev,
			ErrorOfIndicationTestViewModel.IReadingItem next)
		{
			var prevTare = prev.Tare;
			var prevTl = prev.TestLoad;

			var nextTare = next.Tare;
			var nextTl = next.TestLoad;

			// For example, loads 5 and 5 with tares 1 and 2 pass on tare. When only next has a
			// tare, equal loads pass. Otherwise the load must strictly rise.
			return prevTare != null &&
				   nextTare != null
				   && prevTl == nextTl
				   ? prevTare < nextTare
				   : prevTare == null && nextTare != null
					   ? prevTl <= nextTl
					   : prevTl < nextTl;
		}
	}
}
