/*
 * Mutable record holding a certificate's identifiers, contact text, stage and a temperature flag,
 * with nested device and customer read models; it carries data only and checks nothing.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels
{
    public record CertificateReadModel
    {
        public string Id { get; set; }

        public string ServiceProvider { get; set; }

        public string CertificateCode { get; set; }

        public string AssignmentContactData { get; set; }

        public string Memo { get; set; }

        public string CurrentStage { get; set; }

        /// <summary>
        /// Nullable, so null stays distinct from an explicit false.
        /// </summary>
        public bool? TemperatureRangeExceedsAvailableValue { get; set; }

        public DeviceReadModel Device { get; set; }

        public CustomerReadModel Customer { get; set; }
    }
}
