/*
 * Empty base for a certificate's calibration block; IPPMCertificate.Calibration is typed with it,
 * so every calibration variant is stored and serialized through this type.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PPM.Models.CalibrationData
{
    /// <summary>
    /// XmlSerializer handles a subtype behind this base only when it is listed here, so a new
    /// variant needs its own XmlInclude.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CalibrationData_2300NA))]
    [XmlInclude(typeof(CalibrationData_2800SI))]
    [XmlInclude(typeof(CalibrationData_3000CS))]
    [XmlInclude(typeof(CalibrationData_4000TOCe))]
    [XmlInclude(typeof(CalibrationData_TOC_Full))]
    [XmlInclude(typeof(CalibrationData_TOC_Basic))]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => DebuggerExtensions.GetDebuggerDisplay(this);
    }
}
