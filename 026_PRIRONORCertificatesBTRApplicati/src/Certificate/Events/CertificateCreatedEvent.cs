using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Events
{
    /// <summary> A BTR certificate was created and stored; its storage file is started from it. </summary>
    public record CertificateCreatedEvent : IApplicationEvent
    {
        public CertificateCreatedEvent(string certificateId, string certificateCode, bool isSample, string serviceProvider)
        {
            CertificateId = certificateId;
            CertificateCode = certificateCode;
            IsSample = isSample;
            ServiceProvider = serviceProvider;
        }

        public string CertificateId { get; }
        public string CertificateCode { get; }
        public bool IsSample { get; }
        public string ServiceProvider { get; }
    }
}
