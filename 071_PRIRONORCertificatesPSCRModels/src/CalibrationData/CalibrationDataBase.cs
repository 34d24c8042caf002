/*
 * Abstract root for the calibration data of each analyzer model; XmlInclude lets XmlSerializer
 * round-trip the derived types through a base-typed reference.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PSCR.Models.CalibrationData
{
    [Serializable]
    [XmlInclude(typeof(CalibrationData_2300NA))]
    [XmlInclude(typeof(CalibrationData_2800SI))]
    [XmlInclude(typeof(CalibrationData_3000CS))]
    public abstract class CalibrationDataBase
    {
    }
}
