using PRIRONOR.Certificates.DDD.Core.Opinions;
using NorreRo.CommonUi.Services;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel
{
	/// <summary>
	/// Provide mapping.
	/// </summary>
	public interface IOpinionMapper
	{
		/// <summary>
		/// Map opinion to message.
		/// </summary>
		/// <param name="opinion">Opinion to map.</param>
		/// <returns>Result message.</returns>
		OpinionMessage MapOpinion(Opinion opinion);
	}
}
