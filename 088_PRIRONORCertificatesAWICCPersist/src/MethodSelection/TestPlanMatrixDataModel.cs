/*
 * Root of the test plan: a sequence of lane configurations.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection
{
    public sealed class TestPlanMatrixDataModel
    {
        public IEnumerable<TestPlanLaneConfigurationDataModel> LaneConfigurationList { get; set; }
    }
}
