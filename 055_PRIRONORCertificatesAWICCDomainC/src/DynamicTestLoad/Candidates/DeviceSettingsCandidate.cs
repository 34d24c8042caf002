using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;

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
        public string SpeedUnitOfMeasure { get; set; }
        public DimensionUnitOfMeasureCandidate DimensionUnitOfMeasure { get; set; }
        public string BeltDirection { get; set; }
        public decimal DefaultSpeed { get; set; }
        public decimal MaxBeltSpeed { get; set; }
        public bool IsBidirectional { get; set; }
        public int NumberOfLanes { get; set; }
        public bool ConfiguredSpeedNotInSpeedUnits { get; set; }
    }
}
