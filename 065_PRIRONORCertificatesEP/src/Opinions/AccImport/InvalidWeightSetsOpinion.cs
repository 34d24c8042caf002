/*
 * Error-severity import summary opinion, tagged with the WRONG_WeightSETS reason as an int, for
 * weight sets that fail requirements.
 */
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;

namespace PRIRONOR.Certificates.EP.Opinions.AccImport
{
    public class InvalidWeightSetsOpinion : CertImportSummaryOpinion
    {
        public InvalidWeightSetsOpinion() : base((int)CertImportReasons.WRONG_WeightSETS, OpinionSeverity.Error, "Weight sets used do not meet requirements")
        {
        }
    }
}
