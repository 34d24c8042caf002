/*
 * Root of the test plan, holding the lanes, each of which carries its own conveyor list.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

public class TestPlanMatrixCandidate
{
    public IReadOnlyCollection<TestPlanLaneConfigurationCandidate> LaneConfigurationList { get; set; } = default!;
}
