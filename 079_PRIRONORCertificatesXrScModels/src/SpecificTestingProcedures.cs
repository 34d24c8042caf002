namespace PRIRONOR.Certificates.XrSc.Models
{
    using System;

    /// <summary>
    /// The specific testing procedures.
    /// </summary>
    [Serializable]
    public class SpecificTestingProcedures
    {
        /// <summary>
        /// Gets or sets the kilovoltage information.
        /// </summary>
        /// <value>
        /// The kilovoltage information.
        /// </value>
        public string Kv { get; set; }

        /// <summary>
        /// Gets or sets the milliampere information.
        /// </summary>
        /// <value>
        /// The milliampere information.
        /// </value>
        public string Ma { get; set; }

        /// <summary>
        /// Gets or sets the survey instrument manufacturer.
        /// </summary>
        /// <value>
        /// The survey instrument manufacturer.
        /// </value>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the survey instrument model.
        /// </summary>
        /// <value>
        /// The survey instrument model.
        /// </value>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the survey instrument serial number.
        /// </summary>
        /// <value>
        /// The survey instrument serial number.
        /// </value>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the survey instrument calibration date.
        /// </summary>
        /// <value>
        /// The survey instrument calibration date.
        /// </value>
        public DateTime? CalibrationDueDate { get; set; }

        /// <summary>
        /// Gets or sets the survey instrument exposure rate.
        /// </summary>
        /// <value>
        /// The survey instrument exposure rate.
        /// </value>
        public double ExposureRate { get; set; }

        /// <summary>
        /// Gets or sets the overall cabinet condition.
        /// </summary>
        /// <value>
        /// The overall cabinet condition.
        /// </value>
        public SatisfactoryOptions? OverallCabinetCondition { get; set; }

        /// <summary>
        /// Gets or sets the curtain condition.
        /// </summary>
        /// <value>
        /// The curtain condition.
        /// </value>
        public CurtainConditionOptions? CurtainCondition { get; set; }

        /// <summary>
        /// Gets or sets the description of what is unsatisfactory.
        /// </summary>
        /// <value>
        /// The description of what is unsatisfactory.
        /// </value>
        public string UnsatisfactoryDescription { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        /// <value>
        /// The comments.
        /// </value>
        public string Comments { get; set; }
    }
}
