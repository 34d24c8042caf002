/*
 * Groups the conveyor configurations of one lane, identified by LaneNumber, within the test plan
 * matrix DTO.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix
{
    public class TestPlanLaneConfigurationDto
    {
        public int LaneNumber { get; set; }
        public IReadOnlyCollection<TestPlanConveyorConfigurationDto> ConveyorConfigurationList { get; set; }
    }
}
