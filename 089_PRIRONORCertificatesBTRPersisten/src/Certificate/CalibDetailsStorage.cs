namespace PRIRONOR.Certificates.BTR.Persistence.Models.Certificate
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Calibration dates and free-text remarks that apply to the whole certificate.
    /// </summary>
    [Serializable]
    public class CalibDetailsStorage
    {
        /// <summary>
        /// Gets or sets the date of the next calibration interval
        /// </summary>
        /// <remarks>
        /// Null if the "No Interval" flag is set
        /// </remarks>
        public DateTime? NextCalibDate { get; set; }

        /// <summary>
        /// Not nullable, so it is always written; an unset value serializes as DateTime.MinValue.
        /// </summary>
        public DateTime CurrentCalibDate { get; set; }

        /// <summary>
        /// Gets or sets an optional explanation for the issuance of this certificate.
        /// </summary>
        public string? Remarks { get; set; }
    }
}
