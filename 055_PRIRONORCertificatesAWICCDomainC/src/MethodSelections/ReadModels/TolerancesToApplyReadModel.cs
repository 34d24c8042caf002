
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels
{
    /// <summary>
    /// The tolerances selected for the tests (one of them is set).
    /// </summary>
    public class TolerancesToApplyReadModel
    {
        public bool None { get; set; }
        public bool OimlInitial { get; set; }
        public bool OimlInService { get; set; }
        public bool NistAcceptance { get; set; }
        public bool NistMaintenance { get; set; }
        public bool CustomTolerance { get; set; }
    }
}
