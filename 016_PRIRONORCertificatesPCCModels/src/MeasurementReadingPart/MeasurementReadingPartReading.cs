using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart
{
    /// <summary>
    /// A reading taken on the measurement units screen and the result of checking it against its range.
    /// </summary>
    [System.Serializable]
    public class MeasurementReadingPartReading : ReadingPartBase
    {
        public decimal? ReadingValue { get; set; }
        public string AcceptableRangeDescription { get; set; }
        public string AcceptableRange { get; set; }
        public string AcceptableRangeFunc { get; set; }
        public IndicationResult? RangeResult { get; set; }
        public string Argument { get; set; }
    }
}
