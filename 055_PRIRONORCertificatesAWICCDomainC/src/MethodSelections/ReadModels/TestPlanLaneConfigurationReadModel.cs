using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels
{
    /// <summary>
    /// The tests configured for the conveyors of one lane.
    /// </summary>
    public class TestPlanLaneConfigurationReadModel
    {
        public int LaneNumber { get; set; }
        public IEnumerable<TestPlanConveyorConfigurationReadModel> ConveyorConfigurationList { get; set; }
    }
}
