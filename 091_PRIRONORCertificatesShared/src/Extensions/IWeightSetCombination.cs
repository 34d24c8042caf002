/*
 * A weight set combination exposing its total nominal mass in grams and an array form.
 */
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

namespace PRIRONOR.Certificates.Shared.Extensions {
	public interface IWeightSetCombination {
		decimal TotalNominalInGrams { get; }

		WeightSetDto[] ToArray();
	}
}
