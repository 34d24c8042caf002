/*
 * Error-severity import summary opinion, tagged with the CERT_DATA_MISSING reason as an int, for a
 * certificate without a data file.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.EP.Opinions.AccImport
{
    public class CertificateDataMissingOpinion : CertImportSummaryOpinion
    {
        public CertificateDataMissingOpinion() : base((int)CertImportReasons.CERT_DATA_MISSING, OpinionSeverity.Error, "Certificate does not contain data file")
        {
        }
    }
}
