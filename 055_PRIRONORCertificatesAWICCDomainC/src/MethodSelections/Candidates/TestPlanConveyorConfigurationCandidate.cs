/*
 * Per-conveyor test switches, three static and three dynamic, tied to a ConveyorNumber; nothing
 * here checks that the number is unique or in range.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public class TestPlanConveyorConfigurationCandidate
{
    public int ConveyorNumber { get; set; } = default!;
    public bool ConfigureStaticRepeatability { get; set; } = default!;
    public bool ConfigureStaticEccentricity { get; set; } = default!;
    public bool ConfigureStaticEOI { get; set; } = default!;
    public bool ConfigureDynamicRepeatability { get; set; } = default!;
    public bool ConfigureDynamicEccentricity { get; set; } = default!;
    public bool ConfigureDynamicReproducibility { get; set; } = default!;
}
