using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels
{
    /// <summary>
    /// The tests configured per lane and conveyor.
    /// </summary>
    public class TestPlanMatrixReadModel
    {
        public IEnumerable<TestPlanLaneConfigurationReadModel> LaneConfigurationList { get; set; }
    }
}
