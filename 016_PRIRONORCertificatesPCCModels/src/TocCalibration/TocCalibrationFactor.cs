/*
 * Holds a named slope and a named offset factor for a TOC calibration. Each name is paired with
 * its DecimalNumberDisplay value.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.TocCalibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TocCalibrationFactor
    {
        /// <summary>
        /// The constructor creates both values, so SlopeValue and OffsetValue are non-null after
        /// construction unless they are later set to null. The two names still start as null.
        /// </summary>
        public TocCalibrationFactor() 
        {
            SlopeValue = new DecimalNumberDisplay();
            OffsetValue = new DecimalNumberDisplay();
        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string SlopeName { get; set; }

        public DecimalNumberDisplay SlopeValue { get; set; }

        public string OffsetName { get; set; }

        public DecimalNumberDisplay OffsetValue { get; set; }

    }
}
