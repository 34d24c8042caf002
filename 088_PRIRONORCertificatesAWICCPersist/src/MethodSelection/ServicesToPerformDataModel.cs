/*
 * One flag for each service that may be selected; the flags are independent, so several services
 * can be chosen together.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection
{
    public sealed class ServicesToPerformDataModel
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
