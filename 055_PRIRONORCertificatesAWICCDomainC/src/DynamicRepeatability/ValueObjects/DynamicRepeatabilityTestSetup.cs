using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects
{
    /// <summary>
    /// The limits and the article's weights a dynamic repeatability test is judged by.
    /// </summary>
    public sealed class DynamicRepeatabilityTestSetup : ValueObject
    {
        public decimal? MPESystematicError { get; private set; }

        public decimal? MPEStandardDeviation { get; private set; }

        public decimal? MIDMPE { get; private set; }

        public int NumberOfRepeatingWeighings { get; private set; }

        public decimal NominalNetWeight { get; private set; }

        public decimal NominalGrossWeight { get; private set; }

        public decimal ReferenceNetWeight { get; private set; }

        public decimal ReferenceGrossWeight { get; private set; }

        public string AutomaticWeighingClass { get; private set; }

        public string AwiccStandardTolerance { get; private set; }

        public string AutomaticWeighingType { get; private set; }

        public decimal? ConfiguredBeltSpeed { get; private set; }

        /// <summary>
        /// A checkweigher weighs the article's net weight, any other device its gross weight.
        /// </summary>
        public decimal IndicationReferenceValue =>
            AutomaticWeighingType == Common.ValueObjects.AutomaticWeighingType.Checkweigher.Name ? ReferenceNetWeight : ReferenceGrossWeight;

        /// <summary>
        /// An OIML checkweigher's readings are not judged one by one against the MPE.
        /// </summary>
        public bool IsOimlCheckweigher =>
            AutomaticWeighingType == Common.ValueObjects.AutomaticWeighingType.Checkweigher.Name
            && (AwiccStandardTolerance == AwiccTolerance.OimlInitial.Name || AwiccStandardTolerance == AwiccTolerance.OimlInService.Name);

        private DynamicRepeatabilityTestSetup() { }

        public static DynamicRepeatabilityTestSetup Create(DynamicRepeatabilityTestSetupCandidate candidate, int numberOfRepeatingWeighings) =>
            new DynamicRepeatabilityTestSetup
            {
                MPESystematicError = candidate.MPESystematicError,
                MPEStandardDeviation = candidate.MPEStandardDeviation,
                MIDMPE = candidate.MIDMPE,
                NumberOfRepeatingWeighings = numberOfRepeatingWeighings,
                NominalNetWeight = candidate.NominalNetWeight,
                NominalGrossWeight = candidate.NominalGrossWeight,
                ReferenceNetWeight = candidate.ReferenceNetWeight,
                ReferenceGrossWeight = candidate.ReferenceGrossWeight,
                AutomaticWeighingClass = candidate.AutomaticWeighingClass,
                AwiccStandardTolerance = candidate.AwiccStandardTolerance,
                AutomaticWeighingType = candidate.AutomaticWeighingType,
                ConfiguredBeltSpeed = candidate.ConfiguredBeltSpeed
            };

        internal void SetTolerances(decimal? mpeSystematicError, decimal? midMpe)
        {
            MPESystematicError = mpeSystematicError;
            MIDMPE = midMpe;
        }

        internal void SetStandardDeviationTolerance(decimal? mpeStandardDeviation) => MPEStandardDeviation = mpeStandardDeviation;

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return MPESystematicError;
            yield return MPEStandardDeviation;
            yield return MIDMPE;
            yield return NumberOfRepeatingWeighings;
            yield return ReferenceNetWeight;
            yield return ReferenceGrossWeight;
        }
    }
}
