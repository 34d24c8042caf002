/*
 * Holds one constant for a CRU calibration: which constant it is (ConstType) and the slope
 * multiplier and offset adder that go with it. Both numbers are DecimalNumberDisplay values.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using System.Diagnostics;

namespace PRIRONOR.Certificates.PCC.Models.Calibration
{
    [System.Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CRUConstantEntry
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the entry before it
        /// fills the properties.
        /// </summary>
        public CRUConstantEntry()
        {

        }
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        public CRUConstantType ConstType { get; set; }

        public DecimalNumberDisplay SlopeMultiplier { get; set; }

        public DecimalNumberDisplay OffsetAdder { get; set; }
    }
}
