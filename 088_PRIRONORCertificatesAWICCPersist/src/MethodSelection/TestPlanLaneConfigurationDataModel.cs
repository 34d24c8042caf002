/*
 * Test plan for one lane: the lane number and the configuration of each of its conveyors.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection
{
    public sealed class TestPlanLaneConfigurationDataModel
    {
        public int LaneNumber { get; set; }
        public IEnumerable<TestPlanConveyorConfigurationDataModel> ConveyorConfigurationList { get; set; }
    }
}
