/*
 * Holds six IndicationResult values, as-found and as-left for eccentricity, error of indication
 * and sensitivity, which UspCertificate.SaveSummaryInformation resets and then fills.
 */
using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models
{
    [Serializable]
    public class AccuracySummary
    {
        public IndicationResult AsFoundEccentricityResult;
        public IndicationResult AsFoundErrorOfIndicationResult;
        public IndicationResult AsFoundSensitivityResult;
        public IndicationResult AsLeftEccentricityResult;
        public IndicationResult AsLeftErrorOfIndicationResult;
        public IndicationResult AsLeftSensitivityResult;
    }
}
