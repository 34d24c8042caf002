/*
 * Holds the indication-collecting method text, a control-instrument flag and the optional lane and
 * conveyor test loads, which stay null unless set.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public class TestMethodsCandidate
{
    public string IndicationCollectMethod { get; set; } = default!;

    public bool UseNonAWIControlInstrument { get; set; } = default!;

    public int? LaneTestLoad { get; set; } = default!;

    public int? ConveyorTestLoad { get; set; } = default!;
}
