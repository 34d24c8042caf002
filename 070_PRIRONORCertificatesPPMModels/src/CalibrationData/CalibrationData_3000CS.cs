/*
 * Calibration variant holding only a list of CalibrationInfoBase entries, the same shape as
 * CalibrationData_2300NA and CalibrationData_2800SI.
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
    public class CalibrationData_3000CS : CalibrationDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        /// <summary>
        /// Initialised empty; it is null only if a caller assigns null.
        /// </summary>
        public List<CalibrationInfoBase> CalibrationInfoData { get; set; } = new List<CalibrationInfoBase>();
    }
}
