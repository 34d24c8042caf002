/*
 * Top-level test plan matrix DTO: two lockable range flags plus the list of lanes, each holding
 * its own conveyor configurations.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix
{
    public class TestPlanMatrixDto
    {
        public Lockable<bool> DynamicReproducibilityRange { get; set; }
        public Lockable<bool> DynamicEccentricityRange { get; set; }
        public IReadOnlyCollection<TestPlanLaneConfigurationDto> LaneConfigurationList { get; set; }
    }
}
