using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Customer;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate
{
    /// <summary>
    /// The structure the certificate's marked properties are mapped to: one property of the same
    /// name and type for each of them.
    /// </summary>
    public class CertificateDatasource
    {
        public bool IsSample { get; set; }
        public string ServiceProvider { get; set; }
        public string SystemTag { get; set; }
        public string CertificateCode { get; set; }
        public string AssignmentContactData { get; set; }
        public string OrderNumber { get; set; }
        public string Memo { get; set; }
        public string ServiceToolVersion { get; set; }
        public string TechnicianFullName { get; set; }
        public EvaDevice Device { get; set; }
        public DeviceLocationInfo DeviceLocation { get; set; }
        public CustomerEntity Customer { get; set; }
        public CalibrationInfoObject CalibrationInfo { get; set; }
        public CertificateState State { get; set; }
    }
}
