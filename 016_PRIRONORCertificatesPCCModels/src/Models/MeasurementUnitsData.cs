using System.Collections.Generic;
using PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart;

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// What the measurement units screen saves: its parts, the multiplier range a slope must lie in and the due date.
    /// </summary>
    [System.Serializable]
    public class MeasurementUnitsData
    {
        public List<ReadingPartBase> Parts { get; set; } = new List<ReadingPartBase>();
        public MeasurementFactor MultiplierFactorFrom { get; set; }
        public MeasurementFactor MultiplierFactorTo { get; set; }
        public System.DateTime? CalibrationDue { get; set; }
    }

    /// <summary>
    /// A factor limit as stored on the certificate.
    /// </summary>
    [System.Serializable]
    public class MeasurementFactor
    {
        public decimal? ActualValue { get; set; }
    }
}
