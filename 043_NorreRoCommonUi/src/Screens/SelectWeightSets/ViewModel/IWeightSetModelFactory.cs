using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel
{
	/// <summary>
	/// Creates the model.
	/// </summary>
	public interface IWeightSetModelFactory
	{
		/// <summary>
		/// Creates the model.
		/// </summary>
		/// <param name="weightSet">The weight set.</param>
		/// <returns>A created model based on dto.</returns>
		WeightSetModel CreateModel(WeightSetDto weightSet);
	}
}
