using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities
{
    /// <summary>
    /// One weight of a weight set: its nominal, conventional mass, uncertainty and tolerance, in
    /// the unit of the weight and in grams.
    /// </summary>
    public sealed class WeightSetItem : ValueObject
    {
        private WeightSetItem()
        {
        }

        public int Number { get; private set; }
        public string WeightSetNumber { get; private set; }
        public decimal Nominal { get; private set; }
        public decimal? Conventional { get; private set; }
        public decimal Uncertainty { get; private set; }
        public string UncertaintyUnitOfMeasure { get; private set; }
        public decimal Tolerance { get; private set; }
        public string ToleranceUnitOfMeasure { get; private set; }
        public MassUnitOfMeasure MassUnitOfMeasure { get; private set; }
        public bool IsWeightBasket { get; private set; }
        public string Description { get; private set; }
        public decimal NominalInGrams { get; private set; }
        public decimal? ConventionalInGrams { get; private set; }
        public decimal UncertaintyInGrams { get; private set; }
        public decimal ToleranceInGrams { get; private set; }

        public static Result<WeightSetItem, IValidationState> Create(WeightSetItemCandidate candidate) =>
            MassUnitOfMeasure.Create(candidate.MassUnitOfMeasure)
                .Map(uom => new WeightSetItem
                {
                    Number = candidate.Number,
                    WeightSetNumber = candidate.WeightSetNumber,
                    Nominal = candidate.Nominal,
                    Conventional = candidate.Conventional,
                    Uncertainty = candidate.Uncertainty,
                    UncertaintyUnitOfMeasure = candidate.UncertaintyUnitOfMeasure,
                    Tolerance = candidate.Tolerance,
                    ToleranceUnitOfMeasure = candidate.ToleranceUnitOfMeasure,
                    MassUnitOfMeasure = uom,
                    IsWeightBasket = candidate.IsWeightBasket,
                    Description = candidate.Description,
                    NominalInGrams = candidate.NominalInGrams,
                    ConventionalInGrams = candidate.ConventionalInGrams,
                    UncertaintyInGrams = candidate.UncertaintyInGrams,
                    ToleranceInGrams = candidate.ToleranceInGrams,
                });

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return WeightSetNumber;
            yield return Number;
            yield return NominalInGrams;
        }
    }
}
