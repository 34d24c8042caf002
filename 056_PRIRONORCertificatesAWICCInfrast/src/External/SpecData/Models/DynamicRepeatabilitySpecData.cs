/*
 * Dynamic repeatability test: the inherited test id plus an optional setup with repeat count and
 * tolerance.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

public class DynamicRepeatabilitySpecData : DynamicTestBaseSpecData
{
    public DynamicMPETestSetupBaseSpecData? DynamicTestSetup { get; set; }
}
