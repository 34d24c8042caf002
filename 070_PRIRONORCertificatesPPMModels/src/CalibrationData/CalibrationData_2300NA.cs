/*
 * Calibration variant that holds nothing but a list of CalibrationInfoBase entries;
 * CalibrationData_2800SI and CalibrationData_3000CS have the same shape.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;

namespace PRIRONOR.Certificates.PPM.Models.CalibrationData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationData_2300NA : CalibrationDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        /// <summary>
        /// Starts as an empty list so entries can be added at once, though a caller can still set
        /// it to null.
        /// </summary>
        public List<CalibrationInfoBase> CalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
    }
}
