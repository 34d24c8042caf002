/*
 * Flat set of calibration, maintenance and verification dates that the handler fills from the
 * domain PerformedActionDates, and that PerformedActionDatesValidator checks. Each date is
 * nullable, so an absent value stays null instead of a default DateTimeOffset.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPerformedActionsDates
{
    public class PerformedActionsDatesDto
    {
        public DateTimeOffset? LatestAsFoundStaticCalibrationDate { get; set; }

        public DateTimeOffset? LatestPackageCalibrationDate { get; set; }

        public DateTimeOffset? LatestAsFoundDynamicCalibrationDate { get; set; }

        public DateTimeOffset? LatestAsLeftStaticCalibrationDate { get; set; }

        public DateTimeOffset? LatestAsLeftDynamicCalibrationDate { get; set; }

        public DateTimeOffset? PreventativeMaintenanceDate { get; set; }
        
        public DateTimeOffset? PerformanceVerificationDate { get; set; }
        
        /// <summary>
        /// The Next* dates sit beside the latest and performed dates above.
        /// </summary>
        public DateTimeOffset? NextCalibrationDate { get; set; }
        
        public DateTimeOffset? NextPMDate { get; set; }
        
        public DateTimeOffset? NextPVDate { get; set; }
        
        /// <summary>
        /// Free text that goes with NextCalibrationDate and may be null.
        /// </summary>
        public string NextCalibrationDateNotes { get; set; }
    }
}
