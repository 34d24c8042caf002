/*
 * Mutable bag of device-wide default settings: conveyors, units of measure, belt and lane layout,
 * capacity, and high-resolution flags. Only HasEmptyEValue is computed, and everything else is
 * plain settable state.
 */
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults
{
    public class DeviceSettingsReadModel
    {
        public IReadOnlyCollection<ConveyorDefaultsReadModel> Conveyors { get; set; }
        
        /// <summary>
        /// Mass and speed units are bare strings, while the dimension unit below carries its own
        /// step, decimal places and names.
        /// </summary>
        public string MassUnitOfMeasure { get; set; }
        
        public string SpeedUnitOfMeasure { get; set; }
        
        public DimensionUomDefaultsReadModel DimensionUnitOfMeasure { get; set; }

        /// <summary>
        /// True when any range on any conveyor has no E value. It needs Conveyors and each Ranges
        /// to be non-null, and it is false when there are no conveyors.
        /// </summary>
        public bool HasEmptyEValue => Conveyors.Any(conv => conv.Ranges.Any(ran => ran.EValue is null));
        
        public string AutomaticDeviceType { get; set; }
        
        public string AutomaticWeighingClass { get; set; }
        
        public decimal MaxCapacity { get; set; }
        
        public bool HasSumScale { get; set; }
        
        public bool IsCatchWeigher { get; set; }
        
        public RangeDefaultsReadModel FinestRange { get; set; }
        
        public string BeltDirection { get; set; }
        
        public string CorrectionFactorType { get; set; }
        
        public decimal MaxBeltSpeed { get; set; }
        
        public bool IsBidirectional { get; set; }
        
        public decimal LaneWidth { get; set; }
        
        public int NumberOfLanes { get; set; }
        
        public bool HighResolutionByRange { get; set; }
        
        public bool UseHighResolutionForStaticTests { get; set; }
        
        public bool UseHighResolutionForDynamicTests { get; set; }
        
        public bool UseHighResolutionForPackageCalibrationTests { get; set; }
        
        /// <summary>
        /// Nullable, unlike the boolean high-resolution flags, so an unset value is distinguishable
        /// from zero.
        /// </summary>
        public decimal? HighResolution { get; set; }
        
        public bool SkipAsFound { get; set; }
        
        public bool ConfiguredSpeedNotInSpeedUnits { get; set; }
    }
}
