using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Device
{
    /// <summary>
    /// The weighing device under calibration as stored in the certificate.
    /// </summary>
    public sealed class DeviceDataModel
    {
        public long Id { get; set; }

        public string SerialNumber { get; set; }

        public string ModelName { get; set; }

        public string Manufacturer { get; set; }

        public string AssetNumber { get; set; }

        public string AlternateAssetId { get; set; }

        public string AlternateModelName { get; set; }

        public string DeviceType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public AutomaticWeighingTypeDataModel AutomaticWeighingType { get; set; }

        public string ClassName { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public BeltDirectionDataModel BeltDirection { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public CorrectionFactorTypeDataModel CorrectionFactorType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public DisplayModeDataModel DisplayMode { get; set; }

        public bool IsBidirectional { get; set; }

        public NumericDataModel LaneWidth { get; set; }

        public NumericDataModel MaxBeltSpeed { get; set; }

        public int NumberOfLanes { get; set; }

        public bool SkipAsFound { get; set; }

        public bool ConfiguredSpeedNotInSpeedUnits { get; set; }

        public bool IsBiDirectionalCatchWeigher { get; set; }

        public decimal? HighResolution { get; set; }

        public bool HighResolutionByRange { get; set; }

        public bool UseHighResolutionForStaticTests { get; set; }

        public bool UseHighResolutionForDynamicTests { get; set; }

        public bool UseHighResolutionForPackageCalibrationTests { get; set; }

        public DeviceLocationDataModel DeviceLocation { get; set; }

        /// <summary>
        /// Display names of the mass and speed units.
        /// </summary>
        public string MassUnitOfMeasure { get; set; }

        public string SpeedUnitOfMeasure { get; set; }

        public DimensionUnitOfMeasureDataModel LengthUnitOfMeasure { get; set; }

        public TemperatureRangeDataModel TemperatureRange { get; set; }

        public IReadOnlyCollection<ConveyorDataModel> Conveyors { get; set; }
    }
}
