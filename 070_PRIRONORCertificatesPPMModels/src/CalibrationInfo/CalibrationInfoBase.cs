/*
 * Common shape of one calibration line: a section and a name that group and label it, a limit kept
 * as free text, and an IndicationResult for the limit check.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PPM.Models.CalibrationInfo
{
    /// <summary>
    /// All four subtypes are listed because the calibration lists hold entries typed as this base.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CalibrationInfo))]
    [XmlInclude(typeof(CalibrationInfoReference))]
    [XmlInclude(typeof(CalibrationInfoReferenceLED))]
    [XmlInclude(typeof(CalibrationInfoReferenceTestPoint))]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationInfoBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        public String Section { get; set; }
        public String Name { get; set; }
        /// <summary>
        /// A string rather than a number, so no code here compares readings against it.
        /// </summary>
        public string Limit { get; set; }
        public IndicationResult LimitsResult { get; set; }
    }
}
