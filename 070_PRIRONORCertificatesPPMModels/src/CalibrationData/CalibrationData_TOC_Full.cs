/*
 * Calibration variant with no readings of its own. It nests a flow meter/temperature test and a
 * conductivity/TOC test, each typed by its base class so that any concrete test can be held.
 */
using System;
using System.Diagnostics;
using Castle.Core;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;

namespace PRIRONOR.Certificates.PPM.Models.CalibrationData
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationData_TOC_Full : CalibrationDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);

        /// <summary>
        /// Castle's DoNotWire stops the container from filling this property by property injection,
        /// so it is set only as data.
        /// </summary>
        [DoNotWire]
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public FlowMeterTemperatureTestBase FlowMeterTemperatureTest { get; set; }

        [DoNotWire]
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        public ConductivityTOCTestBase ConductivityTOCTest { get; set; }
    }
}
