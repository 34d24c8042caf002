using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ValueObjects
{
    /// <summary>
    /// The article, limits and number of weighings a side of a dynamic eccentricity test is run with.
    /// </summary>
    public class DynamicEccentricityTestSetup : ValueObject
    {
        public decimal? Tolerance { get; private set; }
        public decimal? StandardDeviationTolerance { get; private set; }
        public decimal NominalNetWeight { get; private set; }
        public decimal NominalGrossWeight { get; private set; }
        public decimal ReferenceNetWeight { get; private set; }
        public decimal ReferenceGrossWeight { get; private set; }
        public int NumberOfRepeatingWeighings { get; private set; }
        public string AutomaticWeighingClass { get; private set; }
        public string AwiccStandardTolerance { get; private set; }
        public string AutomaticWeighingType { get; private set; }
        public decimal? ConfiguredBeltSpeed { get; private set; }

        /// <summary> A checkweigher is weighed against the net reference weight, the others against the gross one. </summary>
        public decimal ReferenceWeight =>
            AutomaticWeighingType == Common.ValueObjects.AutomaticWeighingType.Checkweigher.Name ? ReferenceNetWeight : ReferenceGrossWeight;

        private DynamicEccentricityTestSetup() { }

        internal static DynamicEccentricityTestSetup Create(DynamicEccentricityTestSetupCandidate candidate, int numberOfWeighings) =>
            new()
            {
                Tolerance = candidate.Tolerance,
                StandardDeviationTolerance = candidate.StandardDeviationTolerance,
                NominalNetWeight = candidate.NominalNetWeight,
                NominalGrossWeight = candidate.NominalGrossWeight,
                ReferenceNetWeight = candidate.ReferenceNetWeight,
                ReferenceGrossWeight = candidate.ReferenceGrossWeight,
                NumberOfRepeatingWeighings = numberOfWeighings,
                AutomaticWeighingClass = candidate.AutomaticWeighingClass,
                AwiccStandardTolerance = candidate.AwiccStandardTolerance,
                AutomaticWeighingType = candidate.AutomaticWeighingType,
                ConfiguredBeltSpeed = candidate.ConfiguredBeltSpeed
            };

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Tolerance;
            yield return StandardDeviationTolerance;
            yield return ReferenceNetWeight;
            yield return ReferenceGrossWeight;
            yield return NumberOfRepeatingWeighings;
            yield return AutomaticWeighingType;
        }
    }
}
