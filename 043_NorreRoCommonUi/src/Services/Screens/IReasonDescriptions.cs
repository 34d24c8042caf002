/*
 * Returns reason and description pairs as named tuple elements.
 */
using System.Collections.Generic;

namespace NorreRo.CommonUi.Services.Screens
{
	public interface IReasonDescriptions<TReason, TDescription>
	{
		IEnumerable<(TReason reason, TDescription description)> GetDescriptions();
	}
}
