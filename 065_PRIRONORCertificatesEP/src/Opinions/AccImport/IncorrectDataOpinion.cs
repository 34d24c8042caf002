/*
 * Error-severity import summary opinion, tagged with the WRONG_CERT_FILE reason as an int, for
 * when certificate data cannot be extracted.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.EP.Opinions.AccImport
{
    public class IncorrectDataOpinion : CertImportSummaryOpinion
    {
        public IncorrectDataOpinion() : base((int)CertImportReasons.WRONG_CERT_FILE, OpinionSeverity.Error, "Could not extract data from certificate")
        {
        }
    }
}
