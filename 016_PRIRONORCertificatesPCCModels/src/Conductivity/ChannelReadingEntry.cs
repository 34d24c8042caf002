using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// A channel's simulated and read value in its unit, and the result of the comparison.
    /// </summary>
    [System.Serializable]
    public class ChannelReadingEntry
    {
        public string Name { get; set; }
        public string UoM { get; set; }
        public decimal? SimulatedValue { get; set; }
        public decimal? ActualReadingValue { get; set; }
        public IndicationResult? ResultValue { get; set; }
    }
}
