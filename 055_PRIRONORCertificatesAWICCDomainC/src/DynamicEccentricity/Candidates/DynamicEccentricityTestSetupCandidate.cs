/*
 * Collects the configuration of a dynamic eccentricity test: the nominal and reference net and
 * gross weights, the tolerances, the classification strings, the conveyor number and the belt
 * speed.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates
{
    public class DynamicEccentricityTestSetupCandidate
    {
        /// <summary>
        /// Tolerance, standard deviation tolerance, repeat count and belt speed are nullable, so
        /// they may be absent, unlike the weights and conveyor number.
        /// </summary>
        public decimal? Tolerance { get; set; }
        public decimal? StandardDeviationTolerance { get; set; }
        public decimal NominalNetWeight { get; set; }
        public decimal NominalGrossWeight { get; set; }
        public decimal ReferenceNetWeight { get; set; }
        public decimal ReferenceGrossWeight { get; set; }
        public int? NumberOfRepeatingWeighings { get; set; }
        public string AutomaticWeighingClass { get; set; }
        public string AwiccStandardTolerance { get; set; }
        public string AutomaticWeighingType { get; set; }
        public int ConveyorNumber { get; set; }
        public decimal? ConfiguredBeltSpeed { get; set; }
    }
}
