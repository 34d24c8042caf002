/*
 * Contract for turning a response-efficiency assessment value, which may be null, into an
 * indication result for a certificate.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.SSTR.Models;

namespace NorreRo.SSTR.Services.Acceptance
{
    public interface IAcceptanceCalculations
    {
        IndicationResult GetResponseEfficiencyAssessmentResult(decimal? responseEfficiencyAssessmentValue, ISSTRCertificate certificate);
    }
}
