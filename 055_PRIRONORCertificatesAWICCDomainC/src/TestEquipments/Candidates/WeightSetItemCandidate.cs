/*
 * Describes one weight of a set, giving nominal, conventional, uncertainty and tolerance both as
 * entered and converted to grams.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates
{
    public sealed class WeightSetItemCandidate
    {
        public int Number { get; set; }

        public string WeightSetNumber { get; set; }

        public decimal Nominal { get; set; }

        /// <summary>
        /// Nullable here and in ConventionalInGrams, unlike the other amounts.
        /// </summary>
        public decimal? Conventional { get; set; }

        public decimal Uncertainty { get; set; }

        public decimal Tolerance { get; set; }

        public string MassUnitOfMeasure { get; set; }

        public bool IsWeightBasket { get; set; }

        public string Description { get; set; }

        public decimal NominalInGrams { get; set; }

        public decimal? ConventionalInGrams { get; set; }

        public decimal UncertaintyInGrams { get; set; }

        /// <summary>
        /// Uncertainty and tolerance each carry their own unit field, separate from
        /// MassUnitOfMeasure.
        /// </summary>
        public string UncertaintyUnitOfMeasure { get; set; }

        public decimal ToleranceInGrams { get; set; }

        public string ToleranceUnitOfMeasure { get; set; }
    }
}
