/*
 * Holds one named ozone sensor value and whether it lies within range. The name is a plain string,
 * not the SensorEntryKey used by CRU sensor rows.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class OzoneSensorDataEntry
    {
        public OzoneSensorDataEntry()
        {

        }
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public string NameKey { get; set; }

        public DecimalNumberDisplay Value { get; set; }

        /// <summary>
        /// WithinRange is stored as given. Nothing here compares Value with any range.
        /// </summary>
        public IndicationResult WithinRange { get; set; }

    }
}
