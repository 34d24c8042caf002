using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Entities;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.ValueObjects
{
    /// <summary> The reference weights and number of weighings a reproducibility test runs with. </summary>
    public sealed class DynamicReproducibilityTestSetup : ValueObject
    {
        public decimal ReferenceNetWeight { get; private set; }
        public decimal ReferenceGrossWeight { get; private set; }
        public int NumberOfRepeatingWeighings { get; private set; }
        public string AutomaticWeighingType { get; private set; }
        public string AwiccStandardTolerance { get; private set; }
        public bool IsManualEntry { get; private set; }

        /// <summary> A checkweigher is weighed against the net reference weight, the others against the gross one. </summary>
        public decimal ReferenceWeight =>
            AutomaticWeighingType == Common.ValueObjects.AutomaticWeighingType.Checkweigher.Name ? ReferenceNetWeight : ReferenceGrossWeight;

        private DynamicReproducibilityTestSetup() { }

        internal static DynamicReproducibilityTestSetup Create(DynamicReproducibilityTestSetupCandidate candidate, int numberOfWeighings) =>
            new()
            {
                ReferenceNetWeight = candidate.ReferenceNetWeight,
                ReferenceGrossWeight = candidate.ReferenceGrossWeight,
                NumberOfRepeatingWeighings = numberOfWeighings,
                AutomaticWeighingType = candidate.AutomaticWeighingType,
                AwiccStandardTolerance = candidate.AwiccStandardTolerance,
                IsManualEntry = candidate.IsManualEntry
            };

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return ReferenceNetWeight;
            yield return ReferenceGrossWeight;
            yield return NumberOfRepeatingWeighings;
            yield return AutomaticWeighingType;
        }
    }

    /// <summary> The readings of a reproducibility test. </summary>
    public sealed class DynamicReproducibilityTestExecution : ValueObject
    {
        public IReadOnlyCollection<DynamicReproducibilityTestIndication> Indications { get; internal set; }

        private DynamicReproducibilityTestExecution() { }

        internal DynamicReproducibilityTestExecution(IReadOnlyCollection<DynamicReproducibilityTestIndication> indications) =>
            Indications = indications;

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Indications;
        }
    }

    /// <summary> The readings' lowest, highest and span, and the correction factor recommended. </summary>
    public sealed class DynamicReproducibilityTestResults : ValueObject
    {
        public decimal? RecommendedCorrectionFactor { get; private set; }
        public decimal IndicationSpan { get; private set; }
        public decimal MaximumIndication { get; private set; }
        public decimal MinimumIndication { get; private set; }

        private DynamicReproducibilityTestResults() { }

        internal static DynamicReproducibilityTestResults Create(DynamicReproducibilityTestResultsCandidate candidate) =>
            new()
            {
                RecommendedCorrectionFactor = candidate?.RecommendedCorrectionFactor,
                IndicationSpan = candidate?.IndicationSpan ?? 0m,
                MaximumIndication = candidate?.MaximumIndication ?? 0m,
                MinimumIndication = candidate?.MinimumIndication ?? 0m
            };

        internal void Calculate(IReadOnlyCollection<decimal> values)
        {
            MinimumIndication = values.DefaultIfEmpty(0m).Min();
            MaximumIndication = values.DefaultIfEmpty(0m).Max();
            IndicationSpan = MaximumIndication - MinimumIndication;
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return RecommendedCorrectionFactor;
            yield return IndicationSpan;
            yield return MaximumIndication;
            yield return MinimumIndication;
        }
    }
}
