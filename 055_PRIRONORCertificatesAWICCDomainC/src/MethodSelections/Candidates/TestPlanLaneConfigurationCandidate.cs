/*
 * One lane of the test plan: its lane number and the conveyor settings listed under it.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public class TestPlanLaneConfigurationCandidate
{
    public int LaneNumber { get; set; } = default!;
    public IReadOnlyCollection<TestPlanConveyorConfigurationCandidate> ConveyorConfigurationList { get; set; } = default!;
}
