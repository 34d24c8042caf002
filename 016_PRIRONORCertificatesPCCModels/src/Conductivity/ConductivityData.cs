using System.Collections.Generic;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// The conductivity screen's record: relay and channel readings (M800/M300 ISM) or point channels (UniCond).
    /// </summary>
    [System.Serializable]
    public class ConductivityData
    {
        public List<RelayReadingEntry> Relays { get; set; } = new List<RelayReadingEntry>();
        public List<ChannelReadingEntry> Channels { get; set; } = new List<ChannelReadingEntry>();
        public List<PointChannelEntry> PointChannels { get; set; } = new List<PointChannelEntry>();
    }
}
