/*
 * Holds the latest calibration, maintenance and verification dates and the next calibration date
 * as nullable, settable input, with null meaning no date was given;
 * PerformedActionDatesSpecification passes it to PerformedActionDates.Validate.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates
{
    public class PerformedActionsDatesCandidate
    {
        public DateTimeOffset? LatestAsFoundStaticCalibrationDate { get; set; }
        public DateTimeOffset? LatestPackageCalibrationDate { get; set; }
        public DateTimeOffset? LatestAsFoundDynamicCalibrationDate { get; set; }
        public DateTimeOffset? LatestAsLeftStaticCalibrationDate { get; set; }
        public DateTimeOffset? LatestAsLeftDynamicCalibrationDate { get; set; }
        public DateTimeOffset? PreventativeMaintenanceDate { get; set; }
        public DateTimeOffset? PerformanceVerificationDate { get; set; }
        /// <summary>
        /// PerformedActionDatesErrors defines an error whose message asks for this date or the
        /// notes below.
        /// </summary>
        public DateTimeOffset? NextCalibrationDate { get; set; }
        public string NextCalibrationDateNotes { get; set; }
    }
}
