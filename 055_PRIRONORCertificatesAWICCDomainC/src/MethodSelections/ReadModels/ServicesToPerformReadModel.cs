
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels
{
    /// <summary>
    /// The services selected for the certificate.
    /// </summary>
    public class ServicesToPerformReadModel
    {
        public bool DynamicCalibration { get; set; }
        public bool StaticCalibration { get; set; }
        public bool PerformanceVerification { get; set; }
        public bool PreventiveMaintenance { get; set; }
        public bool LegalVerification { get; set; }
        public bool LegalCertification { get; set; }
        public bool MID { get; set; }
    }
}
