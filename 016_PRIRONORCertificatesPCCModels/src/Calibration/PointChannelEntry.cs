using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// One calibration point; the concentration and the detector measurements are stored as given.
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PointChannelEntry
    {
        public PointChannelEntry()
        {

        }

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Defaults to zero; duplicate or out-of-order indices are not checked.
        /// </summary>
        public int Index { get; set; }

        public DecimalNumberDisplay SourceConcentration { get; set; }

        public DecimalNumberDisplay TransmittedDetectorMeasure { get; set; }

        public DecimalNumberDisplay ReferenceDetectorMeasure { get; set; }

        public DecimalNumberDisplay InstrumentReading { get; set; }

        /// <summary>
        /// A channel's check at one calibration point (M300 and the conductivity channels): the
        /// point, the allowed limit, the label and measured values, their error and its result.
        /// </summary>
        public string Point { get; set; }

        public DecimalNumberDisplay Limit { get; set; }

        public DecimalNumberDisplay LabelVal { get; set; }

        public DecimalNumberDisplay MeasVal { get; set; }

        public DecimalNumberDisplay Error { get; set; }

        public IndicationResult PassFail { get; set; }
    }
}
