
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels
{
    /// <summary>
    /// The method selection of the certificate as it is read for display and checks.
    /// </summary>
    public class MethodSelectionReadModel
    {
        public ServicesToPerformReadModel Services { get; set; }
        public TolerancesToApplyReadModel Tolerances { get; set; }
        public TestMethodsReadModel TestMethods { get; set; }
        public TestPlanMatrixReadModel TestPlanMatrix { get; set; }
    }
}
