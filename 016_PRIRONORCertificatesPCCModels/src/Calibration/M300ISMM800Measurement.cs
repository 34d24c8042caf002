/*
 * Holds one output check of an M300ISMM800 calibration: the expected and measured current, their
 * deviation, the limit and the pass/fail result.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class M300ISMM800Measurement
    {
        public M300ISMM800Measurement()
        {

        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Index is a plain int that starts at 0. Nothing here checks that it is unique or matches
        /// the entry's place in the Outputs array.
        /// </summary>
        public int Index { get; set; }

        public DecimalNumberDisplay ExpectedCurrent { get; set; }

        public DecimalNumberDisplay MeasuredCurrent { get; set; }

        public DecimalNumberDisplay Deviation { get; set; }

        public DecimalNumberDisplay Limit { get; set; }

        public IndicationResult PassFail { get; set; }
    }
}
