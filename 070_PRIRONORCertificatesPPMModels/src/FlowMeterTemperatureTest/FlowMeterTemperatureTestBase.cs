/*
 * Empty root for the flow-meter temperature test models; XmlInclude registers seven derived types
 * with XmlSerializer, which writes an xsi:type marker for them.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;

namespace PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest
{
    /// <summary>
    /// A derived class left off this list makes XmlSerializer throw when it is written through a
    /// base-typed member.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(FlowMeterTemperatureTest_4000TOCe))]
    [XmlInclude(typeof(FlowMeterTemperatureTest_5000TOCe))]
    [XmlInclude(typeof(FlowMeterTemperatureTest_4000TOC))]
    [XmlInclude(typeof(FlowMeterTemperatureTest_450TOC))]
    [XmlInclude(typeof(FlowMeterTemperatureTest_5000TOC))]    
    [XmlInclude(typeof(FlowMeterTemperatureTest_5000TOCi))]
    [XmlInclude(typeof(FlowMeterTemperatureTest_6000TOCi))]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class FlowMeterTemperatureTestBase
    {
        /// <summary>
        /// Private, so XmlSerializer skips it.
        /// </summary>
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay
        {
            get { return this.GetDebuggerDisplay(this); }
        }

    }
}
