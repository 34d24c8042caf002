/*
 * Declares one operation: converting an Opinion about a weight set into an OpinionMessage.
 */
using NorreRo.CommonUi.Services;
using PRIRONOR.Certificates.DDD.Core.Opinions;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel
{
	public interface IWeightSetOpinionMapper
	{
		OpinionMessage MapOpinionAboutWeightSet(Opinion opinion);
	}
}
