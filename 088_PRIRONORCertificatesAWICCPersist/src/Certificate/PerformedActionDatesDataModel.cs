using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate
{
    /// <summary>
    /// Represents the dates of the performed actions for the certificate.
    /// </summary>
    public class PerformedActionDatesDataModel
    {
        /// <summary>
        /// Gets/sets the latest As Found Static Calibration date.
        /// </summary>
        public DateTimeOffset? LatestAsFoundStaticCalibrationDate { get; set; }

        /// <summary>
        /// Gets/sets the latest Package Calibration date.
        /// </summary>
        public DateTimeOffset? LatestPackageCalibrationDate { get; set; }

        /// <summary>
        /// Gets/sets the latest As Found Dynamic Calibration date.
        /// </summary>
        public DateTimeOffset? LatestAsFoundDynamicCalibrationDate { get; set; }

        /// <summary>
        /// Gets/sets the latest As Left Static Calibration date.
        /// </summary>
        public DateTimeOffset? LatestAsLeftStaticCalibrationDate { get; set; }

        /// <summary>
        /// Gets/sets the latest As Left Dynamic Calibration date.
        /// </summary>
        public DateTimeOffset? LatestAsLeftDynamicCalibrationDate { get; set; }

        /// <summary>
        /// Gets/sets the latest Preventative Maintenance date.
        /// </summary>
        public DateTimeOffset? PreventativeMaintenanceDate { get; set; }

        /// <summary>
        /// Gets/sets the latest Performance Verification date.
        /// </summary>
        public DateTimeOffset? PerformanceVerificationDate { get; set; }

        /// <summary>
        /// Gets/sets the next Preventative Maintenance date.
        /// </summary>
        public DateTimeOffset? NextPMDate { get; set; }

        /// <summary>
        /// Gets/sets the next Performance Verification date.
        /// </summary>
        public DateTimeOffset? NextPVDate { get; set; }

        /// <summary>
        /// Gets/sets the next Calibration date.
        /// </summary>
        public DateTimeOffset? NextCalibrationDate { get; set; }

        /// <summary>
        /// Gets/sets the next Calibration date notes.
        /// </summary>
        public string NextCalibrationDateNotes { get; set; }
    }
}
