/*
 * Describes one weight in a set. Each value is kept in the units it was entered in and again
 * converted to grams.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.TestEquipment
{
    [Serializable]
    public class WeightSetItemDataModel
    {
        public int Number { get; set; }

        public string? WeightSetNumber { get; set; }

        /// <summary>
        /// In the unit named by MassUnitOfMeasure, while NominalInGrams holds the same value in
        /// grams.
        /// </summary>
        public decimal Nominal { get; set; }

        /// <summary>
        /// Nullable, and ConventionalInGrams is nullable to match, because a weight may have no
        /// conventional mass value.
        /// </summary>
        public decimal? Conventional { get; set; }

        /// <summary>
        /// Uses its own unit field, separate from the mass unit.
        /// </summary>
        public decimal Uncertainty { get; set; }

        public string? UncertaintyUnitOfMeasure { get; set; }

        public decimal Tolerance { get; set; }

        public string? ToleranceUnitOfMeasure { get; set; }

        public string? MassUnitOfMeasure { get; set; }

        public bool IsWeightBasket { get; set; }

        public string? Description { get; set; }

        public decimal NominalInGrams { get; set; }

        public decimal? ConventionalInGrams { get; set; }

        public decimal UncertaintyInGrams { get; set; }

        public decimal ToleranceInGrams { get; set; }
    }
}
