/*
 * Setup types for dynamic tests: a base with a repeat count, and a subtype that adds an optional
 * tolerance.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

public class DynamicTestSetupBaseSpecData
{
    public int NumberOfRepeatingWeighings { get; set; }
}

public class DynamicMPETestSetupBaseSpecData : DynamicTestSetupBaseSpecData
{
    public decimal? Tolerance { get; set; }
}
