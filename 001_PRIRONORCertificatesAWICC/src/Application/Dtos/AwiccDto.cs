/*
 * Settable data carrier for one certificate's header: its ids, service provider, state, on-site
 * temperature coefficient, range and unit, stages, chosen services and tolerance settings. It
 * holds no logic, so no rule linking these fields is enforced here.
 */
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos
{
    public class AwiccDto
    {
        public string CertificateId { get; set; }
        public string CertificateCode { get; set; }
        public string ServiceProvider { get; set; }
        public CertificateState State { get; set; }
        public decimal TemperatureCoefficient { get; set; }
        public decimal TemperatureRangeOnSite { get; set; }
        public TemperatureUnitsOfMeasure TemperatureUnitsOfMeasure { get; set; }
        public CertificateStages CertificateStages { get; set; }
        public bool IncludeUncertaintyInUse { get; set; }
        public AwiccServices Services { get; set; }
        public AwiccStandardTolerance StandardTolerance { get; set; }
        public bool UseCustomTolerance { get; set; }
    }
}
