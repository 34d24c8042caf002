/*
 * Calibration entry that adds one measured CalibrationValue to the section, name, limit and result
 * inherited from CalibrationInfoBase.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PPM.Models.CalibrationInfo
{
    /// <summary>
    /// The reference subtype is listed again so XmlSerializer also accepts it behind a member typed
    /// as CalibrationInfo.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CalibrationInfoReference))]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationInfo : CalibrationInfoBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        public DecimalNumberDisplay CalibrationValue { get; set; }
    }
}
