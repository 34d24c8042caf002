using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates
{
    /// <summary>
    /// The device settings the packages are checked against.
    /// </summary>
    public class DeviceSettingsCandidate
    {
        public IEnumerable<ConveyorCandidate> Conveyors { get; set; }
        public string MassUnitOfMeasure { get; set; }
        public decimal MaxCapacity { get; set; }
        public bool HasSumScale { get; set; }
        public decimal? FinestDValue { get; set; }
        public decimal LaneWidth { get; set; }
    }
}
