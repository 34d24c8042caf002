/*
 * Holds initial-verification and in-service tolerance values, with as-found and as-left indication
 * results for each tolerance type.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    public interface IVerificationTolerance
    {
        IndicationResult AsFoundInitialVerificationResult { get; set; }
        IndicationResult AsFoundInServiceResult { get; set; }
        IndicationResult AsLeftInitialVerificationResult { get; set; }
        IndicationResult AsLeftInServiceResult { get; set; }
        NumberDisplay InitialVerification { get; set; }
        NumberDisplay InService { get; set; }
    }
}
