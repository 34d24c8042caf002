using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValidationMessages
{
    public static class CertificateErrors
    {
        public const string CertificateAlreadyCancelledErrorCode = "CertificateAlreadyCancelled";

        /// <summary>
        /// A cancelled certificate is not cancelled again.
        /// </summary>
        public static ValidationError CertificateAlreadyCancelled() =>
            ValidationError.Create("Cancelled", null, CertificateAlreadyCancelledErrorCode, null, ErrorSeverity.Error);
    }
}
