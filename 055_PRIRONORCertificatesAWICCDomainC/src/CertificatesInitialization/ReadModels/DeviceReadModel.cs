namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels
{
    using System.Collections.ObjectModel;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;

    /// <summary>
    /// Device entity.
    /// </summary>
    public record DeviceReadModel
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public long Id { get; internal set; }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber { get; internal set; }

        /// <summary>
        /// Gets the name of the model.
        /// </summary>
        /// <value>The name of the model.</value>
        public string ModelName { get; internal set; }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>The type of the device.</value>
        public string DeviceType { get; internal set; }

        /// <summary>
        /// Gets the type of the automatic weighing.
        /// </summary>
        /// <value>The type of the automatic weighing.</value>
        public string AutomaticWeighingType { get; internal set; }

        /// <summary>
        /// Gets the alternate asset identifier.
        /// </summary>
        /// <value>The alternate asset identifier.</value>
        public string AlternateAssetId { get; internal set; }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <value>The name of the class.</value>
        public string ClassName { get; internal set; }

        /// <summary>
        /// Gets the manufacturer.
        /// </summary>
        /// <value>The manufacturer.</value>
        public string Manufacturer { get; internal set; }

        /// <summary>
        /// Gets the asset number.
        /// </summary>
        /// <value>The asset number.</value>
        public string AssetNumber { get; internal set; }

        /// <summary>
        /// Gets the name of the alternate model.
        /// </summary>
        /// <value>The name of the alternate model.</value>
        public string AlternateModelName { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DeviceReadModel"/> is bidirectional.
        /// </summary>
        /// <value><c>true</c> if bidirectional; otherwise, <c>false</c>.</value>
        public bool IsBidirectional { get; internal set; }

        /// <summary>
        /// Gets the lane width.
        /// </summary>
        /// <value>The lane width.</value>
        public decimal LaneWidth { get; internal set; }

        /// <summary>
        /// Gets the direction of the belt.
        /// </summary>
        /// <value>The direction of the belt.</value>
        public string BeltDirection { get; set; }

        /// <summary>
        /// Gets the maximum belt speed.
        /// </summary>
        /// <value>The maximum belt speed.</value>
        public decimal MaxBeltSpeed { get; internal set; }

        /// <summary>
        /// Gets the number of lanes.
        /// </summary>
        /// <value>The number of lanes.</value>
        public int NumberOfLanes { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether we should skip as found tests during certification.
        /// </summary>
        /// <value><c>true</c> if skip as found; otherwise, <c>false</c>.</value>
        public bool SkipAsFound { get; set; }

        /// <summary>
        /// Gets a value indicating whether we should process high resolution on a per-range basis.
        /// </summary>
        /// <value><c>true</c> if high resolution by range; otherwise, <c>false</c>.</value>
        public bool HighResolutionByRange { get; set; } = false;

        /// <summary>
        /// Gets a value indicating whether process high-resolution static tests during certification.
        /// </summary>
        /// <value><c>true</c> if Process high-resolution static tests during certification; otherwise, <c>false</c>.</value>
        public bool UseHighResolutionForStaticTests { get; private set; } = false;

        /// <summary>
        /// Gets a value indicating whether process high-resolution dynamic tests during certification.
        /// </summary>
        /// <value><c>true</c> if Process high-resolution dynamic tests during certification; otherwise, <c>false</c>.</value>
        public bool UseHighResolutionForDynamicTests { get; private set; } = false;

        /// <summary>
        /// Gets a value indicating whether process high-resolution package calibration tests during certification.
        /// </summary>
        /// <value><c>true</c> if Process high-resolution package calibration tests during certification; otherwise, <c>false</c>.</value>
        public bool UseHighResolutionForPackageCalibrationTests { get; private set; } = false;

        /// <summary>
        /// Gets the UnitsOfMeasures.
        /// </summary>
        /// <value>The UnitsOfMeasures.</value>
        public DeviceUnitOfMeasuresReadModel UnitsOfMeasures { get; set; }

        /// <summary>
        /// Gets the conveyors.
        /// </summary>
        /// <value>The conveyors.</value>
        public ReadOnlyCollection<ConveyorReadModel> Conveyors { get; set; }

        /// <summary>
        /// Gets the Temperature Range.
        /// </summary>
        /// <value>The Temperature Range.</value>
        public TemperatureRangeReadModel TemperatureRange { get; set; }

        /// <summary>
        /// Gets the high resolution.
        /// </summary>
        /// <value>The high resolution.</value>
        public decimal? HighResolution { get; set; } = null;

        /// <summary>
        /// Gets the device displayMode.
        /// </summary>
        /// <value>The displayMode.</value>
        public string DisplayMode { get; set; }

        /// <summary>
        /// Gets the CorrectionFactorType.
        /// </summary>
        /// <value>The CorrectionFactorType.</value>
        public string CorrectionFactorType { get; set; }

        /// <summary>
        /// Gets the device location.
        /// </summary>
        /// <value>The device's location.</value>
        public DeviceLocationReadModel DeviceLocation { get; set; }

        /// <summary>
        /// Gets a value indicating whether we should pass the configured setpoint together
        /// with the configured speed unit, even if they differ in length (distance) units.
        /// </summary>
        /// <value><c>true</c> if setpoint and speed should be sent in a mix of units; otherwise, <c>false</c>.</value>
        public bool ConfiguredSpeedNotInSpeedUnits { get; set; }
    }
}
