/*
 * Carries a device's identity, belt and lane layout, units, conveyors, temperature range,
 * high-resolution settings and location to callers of the device query. Properties with internal
 * setters can be assigned only inside this assembly; the others, such as IsCatchweigher and the
 * high-resolution flags, are writable by any code.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo
{
    public class DeviceInfoDto
    {
        #region Public properties

        public long Id { get; internal set; }

        public string SerialNumber { get; internal set; }

        public string ModelName { get; internal set; }

        public string DeviceType { get; internal set; }

        public string AutomaticWeighingType { get; internal set; }

        public string AlternateAssetId { get; internal set; }

        public string ClassName { get; internal set; }

        public string Manufacturer { get; internal set; }

        public string AssetNumber { get; internal set; }

        public string AlternateModelName { get; internal set; }

        public bool IsBidirectional { get; internal set; }

        public decimal LaneWidth { get; internal set; }

        public string BeltDirection { get; set; }

        public string CorrectionFactorType { get; set; }

        public decimal MaxBeltSpeed { get; internal set; }

        public int NumberOfLanes { get; internal set; }

        public bool SkipAsFound { get; set; }

        public UnitOfMeasuresDto UnitsOfMeasures { get; internal set; }

        /// <summary>
        /// A read-only wrapper: callers can read the conveyors but cannot add or remove them.
        /// </summary>
        public ReadOnlyCollection<ConveyorInfoDto> Conveyors { get; internal set; }

        public TemperatureRangeDto TemperatureRange { get; internal set; }

        /// <summary>
        /// Nullable, so a device can report no high-resolution value at all.
        /// </summary>
        public decimal? HighResolution { get; set; }

        public bool HighResolutionByRange { get; set; }

        public bool UseHighResolutionForStaticTests { get; set; }

        public bool UseHighResolutionForDynamicTests { get; set; }

        public bool UseHighResolutionForPackageCalibrationTests { get; set; }

        public string DisplayMode { get; set; }

        public LocationInfoDto Location { get; set; }

        /// <summary>
        /// GetDeviceQueryHandler assigns this after mapping, from the device settings service, so
        /// any value set by the mapper is replaced.
        /// </summary>
        public bool IsCatchweigher { get; set; }


        public bool ConfiguredSpeedNotInSpeedUnits { get; set; }

        #endregion Public properties
    }
}
