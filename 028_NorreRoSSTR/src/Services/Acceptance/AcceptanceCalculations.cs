/*
 * Grades a response-efficiency value as not applicable, pass or fail. The acceptance band is 85 to
 * 115, but whether its ends count depends on the certificate's device model.
 */
using NorreRo.SSTR.LookupFiles;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.SSTR.Models;

namespace NorreRo.SSTR.Services.Acceptance
{
    /// <summary>
    /// Performs certain acceptance related calculations
    /// </summary>
    public class AcceptanceCalculations : IAcceptanceCalculations
    {
        public IndicationResult GetResponseEfficiencyAssessmentResult(decimal? responseEfficiencyAssessmentValue, ISSTRCertificate certificate)
        {
            const int eqLowPoint = 85;
            const int eqHighPoint = 115;
            const int nominalLowPoint = 85;
            const int nominalHighPoint = 115;

            // Null and zero both mean no value was recorded, so neither can yield Pass or Fail.
            if (responseEfficiencyAssessmentValue == null || responseEfficiencyAssessmentValue == 0)
                return IndicationResult.NotApplicable;            

            // The model is compared without regard to case, matching the same two model strings
            // that select the range label on the acceptance screen.
            if (string.Equals(certificate.Device.Model, "4000TOCe", System.StringComparison.InvariantCultureIgnoreCase)
                || string.Equals(certificate.Device.Model, "6000TOCi", System.StringComparison.InvariantCultureIgnoreCase))
            {
                // For these models both ends are inclusive, so exactly 85 or 115 passes.
                if (responseEfficiencyAssessmentValue >= eqLowPoint && responseEfficiencyAssessmentValue <= eqHighPoint)
                    return IndicationResult.Pass;
            }
            else
            {
                // For other models both ends are exclusive, so 85 or 115 fails while 85.01 passes.
                if (responseEfficiencyAssessmentValue >nominalLowPoint && responseEfficiencyAssessmentValue < nominalHighPoint)
                    return IndicationResult.Pass;
            }

            return IndicationResult.Fail;
        }
    }
}
