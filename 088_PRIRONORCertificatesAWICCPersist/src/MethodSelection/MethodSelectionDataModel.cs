/*
 * Aggregates the method selection: the services to perform, the tolerances to apply, the test
 * methods and the lane and conveyor test plan matrix.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection
{
    public sealed class MethodSelectionDataModel
    {
        public ServicesToPerformDataModel ServicesToPerform { get; set; }

        public TolerancesToApplyDataModel TolerancesToApply { get; set; }

        public TestMethodsDataModel TestMethods { get; set; }

        public TestPlanMatrixDataModel TestPlanMatrix { get; set; }
    }
}
