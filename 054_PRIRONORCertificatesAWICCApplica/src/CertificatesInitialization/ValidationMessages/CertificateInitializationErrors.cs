/*
 * Supplies the error code and factory for the validation error raised when specification data does
 * not apply.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.ValidationMessages
{
    public sealed class CertificateInitializationErrors
    {
        public const string SpecDataNotApplicableErrorCode = "SpecDataNotApplicable";
        /// <summary>
        /// Each call creates a new error that carries only the code; the other arguments are empty
        /// or null.
        /// </summary>
        public static ValidationError SpecDataNotApplicable() => ValidationError.Create(string.Empty, string.Empty, SpecDataNotApplicableErrorCode, null);
    }
}
