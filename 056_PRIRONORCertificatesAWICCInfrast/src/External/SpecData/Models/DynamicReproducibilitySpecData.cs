/*
 * Dynamic reproducibility test; its setup type carries only a repeat count and has no tolerance.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

public class DynamicReproducibilitySpecData : DynamicTestBaseSpecData
{
    public DynamicTestSetupBaseSpecData? DynamicTestSetup { get; set; }
}
