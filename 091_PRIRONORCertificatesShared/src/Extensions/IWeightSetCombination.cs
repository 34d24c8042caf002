using PRIRONOR.Certificates.Shared.Domain.WeightSetData;

namespace PRIRONOR.Certificates.Shared.Extensions {
	/// <summary>
	/// A combination of weight sets and their total nominal mass in grams.
	/// </summary>
	public interface IWeightSetCombination {
		decimal TotalNominalInGrams { get; }

		WeightSet[] ToArray();
	}
}
