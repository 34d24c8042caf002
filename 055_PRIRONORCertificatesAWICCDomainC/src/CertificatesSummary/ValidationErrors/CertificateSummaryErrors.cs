/*
 * Error-code constant used to flag an incorrect certificate statement in certificate summary
 * validation.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValidationErrors
{
    public static class CertificateSummaryErrors
    {
        public const string IncorrectCertificateStatementErrorCode = "IncorrectCertificateStatement";
    }
}
