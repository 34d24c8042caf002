/*
 * Error-severity import summary opinion, tagged with the NO_VALID_TESTS reason as an int, for when
 * no test meets requirements.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.EP.Opinions.AccImport
{
    public class NoValidTestsOpinion : CertImportSummaryOpinion
    {
        public NoValidTestsOpinion() : base((int)CertImportReasons.NO_VALID_TESTS, OpinionSeverity.Error, "Could not find any tests that meet requirements")
        {
        }
    }
}
