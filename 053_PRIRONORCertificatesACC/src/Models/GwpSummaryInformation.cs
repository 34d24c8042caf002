using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// Used to capture user entered results for tolerance Assessment of Gravimetric Weighing Instrument
    /// </summary>
    [Serializable]
    public class GwpSummaryInformation
    {
        /// <summary>
        /// The accuracy tolerance result at the As Found stage for Eccentricity
        /// </summary>
        public IndicationResult AsFoundEccentricityResult { get; set; }

        /// <summary>
        /// The accuracy tolerance result at the As Left stage for Eccentricity
        /// </summary>
        public IndicationResult AsLeftEccentricityResult { get; set; }

        /// <summary>
        /// The accuracy tolerance result at the As Found stage for Error of Indication
        /// </summary>
        public IndicationResult AsFoundErrorOfIndicationResult { get; set; }

        /// <summary>
        /// The accuracy tolerance result at the As Left stage for Error of Indication
        /// </summary>
        public IndicationResult AsLeftErrorOfIndicationResult { get; set; }

        /// <summary>
        /// The accuracy tolerance result at the As Found stage for Repeatability
        /// </summary>
        public IndicationResult AsFoundRepeatabilityResult { get; set; }

        /// <summary>
        /// The accuracy tolerance result at the As Left stage for Repeatability
        /// </summary>
        public IndicationResult AsLeftRepeatabilityResult { get; set; }

        /// <summary>
        /// The accuracy tolerance result at the As Found stage for All Three Tests Eccentricity, Repeatability and Error of Indication
        /// </summary>
        public IndicationResult AsFoundResult { get; set; }

        /// <summary>
        /// The accuracy tolerance result at the As Left stage for All Three Tests Eccentricity, Repeatability and Error of Indication
        /// </summary>
        public IndicationResult AsLeftResult { get; set; }

        /// <summary>
        /// If the As found and As Left Eccentricity Summary Result was captured against contacts of N/A
        /// </summary>
        public bool EccentricityNaExists { get; set; }

        /// <summary>
        /// If the As found and As Left Repeatability Summary Result was captured against contacts of N/A
        /// </summary>
        public bool RepeatabilityNaExists { get; set; }

        /// <summary>
        /// If the As found and As Left Tolerance Summary Result was captured against contacts of N/A
        /// </summary>
        public bool ErrorOfIndicationNaExists { get; set; }
    }
}
