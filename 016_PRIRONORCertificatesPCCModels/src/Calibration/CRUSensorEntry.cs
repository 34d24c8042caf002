/*
 * Holds one sensor row of a CRU calibration: the sensor's key, the reference and test readings,
 * their deviation, the allowed limit and the pass/fail result.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CRUSensorEntry
    {
        public CRUSensorEntry()
        {

        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public SensorEntryKey NameKey { get; set; }

        public DecimalNumberDisplay RefSensor { get; set; }

        public DecimalNumberDisplay TestSensor { get; set; }

        /// <summary>
        /// Deviation and PassFail are stored as given. Nothing here works them out from RefSensor,
        /// TestSensor or Limit, so whoever fills the row must keep them consistent.
        /// </summary>
        public DecimalNumberDisplay Deviation { get; set; }

        public DecimalNumberDisplay Limit { get; set; }

        public IndicationResult PassFail { get; set; }
    }
}
