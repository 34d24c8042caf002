/*
 * Gathers a device's settings: its conveyors, units of measure, capacity, finest range, speed,
 * belt and lane setup, and certificate flags.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto
{
    public class DeviceSettingsDto
    {
        public IReadOnlyCollection<DeviceConveyorSettingsDto> Conveyors { get; set; }
        public string MassUnitOfMeasure { get; set; }
        public string SpeedUnitOfMeasure { get; set; }
        public DeviceDimensionUomSettingsDto DimensionUnitOfMeasure { get; set; }
        public decimal MaxCapacity { get; set; }
        public bool HasSumScale { get; set; }
        public bool IsCatchWeigher { get; set; }
        public DeviceRangeSettingsDto FinestRange { get; set; }
        public decimal DefaultSpeed { get; set; }
        /// <summary>
        /// BeltDirection, MaxBeltSpeed, IsBidirectional, LaneWidth and
        /// ConfiguredSpeedNotInSpeedUnits have internal setters, so only code in this assembly can
        /// assign them and other callers can only read them.
        /// </summary>
        public string BeltDirection { get; internal set; }
        /// <summary>
        /// These step values are fixed and cannot be set: the correction factor moves by 0.0000001
        /// and speed by 0.1, and the seven decimals match CorrectionFactorFormatString "F7".
        /// </summary>
        public decimal CorrectionFactorIncrementDecrement => 0.0000001M;
        public decimal SpeedIncrementDecrement => 0.1M;
        public string AutomaticDeviceType { get; set; }
        public string AutomaticWeighingClass { get; set; }
        public bool SkipAsFound { get; set; }
        public string CorrectionFactorType { get; set; }
        public string CorrectionFactorFormatString => "F7";
        public object MaxBeltSpeed { get; internal set; }
        public bool IsBidirectional { get; internal set; }
        public decimal LaneWidth { get; internal set; }
        public int NumberOfLanes { get; set; }
        public bool ConfiguredSpeedNotInSpeedUnits { get; internal set; }
    }
}
