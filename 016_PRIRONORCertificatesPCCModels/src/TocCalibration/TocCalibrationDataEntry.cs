/*
 * Holds one row of a TOC calibration comparison: the nominal point as text, the reference and
 * second TOC values, their difference, the limit and the result.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.TocCalibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TocCalibrationDataEntry
    {
        public TocCalibrationDataEntry()
        {

        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string Nominal { get; set; }

        public DecimalNumberDisplay TOCRef { get; set; }

        public DecimalNumberDisplay TOC2 { get; set; }

        /// <summary>
        /// TOCDiff and Success are stored as given. For TOCRef 500 and TOC2 510, the difference
        /// reads 10 only if the producer set it that way.
        /// </summary>
        public DecimalNumberDisplay TOCDiff { get; set; }

        public DecimalNumberDisplay Limit { get; set; }

        public IndicationResult Success { get; set; }
    }
}
