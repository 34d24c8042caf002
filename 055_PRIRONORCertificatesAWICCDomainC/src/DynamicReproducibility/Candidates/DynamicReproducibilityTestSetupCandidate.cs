/*
 * Carries test setup inputs: reference weights default to zero, the repeat count may be null, and
 * both strings are kept unparsed.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates
{
    public class DynamicReproducibilityTestSetupCandidate
    {
        public decimal ReferenceNetWeight { get; set; }
        public decimal ReferenceGrossWeight { get; set; }
        public int? NumberOfRepeatingWeighings { get; set; }
        public string AutomaticWeighingType { get; set; }
        public string AwiccStandardTolerance { get; set; }
        public bool IsManualEntry { get; set; }
    }
}
