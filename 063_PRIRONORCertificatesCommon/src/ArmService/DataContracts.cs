using System;
using System.Runtime.Serialization;

namespace PRIRONOR.Certificates.Common.ArmService
{
    /// <summary>
    /// A device of the device registry, with its customer and weighing configuration.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class Device
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public long CustomerId { get; set; }
        [DataMember] public Customer Customer { get; set; }
        [DataMember] public string ModelType { get; set; }
        /// <summary>The dimensioner's configured sizes and speed; null for other devices.</summary>
        [DataMember] public DeviceDimensioningConfiguration DimensioningConfiguration { get; set; }
        /// <summary>The barcode system's configured reader type; null for other devices.</summary>
        [DataMember] public DeviceBarcodeConfiguration BarcodeConfiguration { get; set; }
        [DataMember] public string ModelName { get; set; }
        /// <summary>True when the model is a generic one rather than a catalogue model.</summary>
        [DataMember] public bool IsGenericModel { get; set; }
        [DataMember] public string SystemName { get; set; }
        [DataMember] public string Manufacturer { get; set; }
        [DataMember] public string SerialNumber { get; set; }
        /// <summary>A serial number suggested on site, not yet accepted; null when none.</summary>
        [DataMember] public string ProposedSerialNumber { get; set; }
        [DataMember] public string AssetNumber { get; set; }
        [DataMember] public string TerminalModel { get; set; }
        [DataMember] public string TerminalSerialNumber { get; set; }
        [DataMember] public string TerminalAssetNumber { get; set; }
        [DataMember] public string AlternateModelName { get; set; }
        [DataMember] public string AlternateAssetId { get; set; }
        [DataMember] public string SoftwareVersion { get; set; }
        [DataMember] public string Location { get; set; }
        [DataMember] public string Building { get; set; }
        [DataMember] public string Floor { get; set; }
        [DataMember] public string Room { get; set; }
        [DataMember] public DeviceConfigurationWeighing DeviceConfigurationWeighingData { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class Customer
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string LocationNumber { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Name2 { get; set; }
        [DataMember] public string Name3 { get; set; }
        [DataMember] public string Name4 { get; set; }
        [DataMember] public string Address1 { get; set; }
        [DataMember] public string Address2 { get; set; }
        [DataMember] public string Address3 { get; set; }
        [DataMember] public string Address4 { get; set; }
        [DataMember] public string Address5 { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string State { get; set; }
        [DataMember] public string StateProvince { get; set; }
        [DataMember] public string Country { get; set; }
        [DataMember] public string PostalCode { get; set; }
        [DataMember] public string PhoneNumber { get; set; }
        [DataMember] public string Phone { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Contact { get; set; }
        /// <summary>Changes to the customer data suggested on site, not yet accepted; null when none.</summary>
        [DataMember] public CustomerChange ProposedChange { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class CustomerChange
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string Name2 { get; set; }
        [DataMember] public string Name3 { get; set; }
        [DataMember] public string Name4 { get; set; }
        [DataMember] public string Address { get; set; }
        [DataMember] public string Address2 { get; set; }
        [DataMember] public string Address3 { get; set; }
        [DataMember] public string Address4 { get; set; }
        [DataMember] public string Address5 { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string StateProvince { get; set; }
        [DataMember] public string PostalCode { get; set; }
        [DataMember] public string Country { get; set; }
        [DataMember] public string Contact { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Phone { get; set; }
    }

    /// <summary>
    /// The weighing configuration of a device: up to four ranges of capacity, readability (D) and
    /// verification interval (E).
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class DeviceConfigurationWeighing
    {
        [DataMember] public decimal? Capacity1 { get; set; }
        [DataMember] public decimal? Capacity2 { get; set; }
        [DataMember] public decimal? Capacity3 { get; set; }
        [DataMember] public decimal? Capacity4 { get; set; }
        [DataMember] public decimal D1 { get; set; }
        [DataMember] public decimal? D2 { get; set; }
        [DataMember] public decimal? D3 { get; set; }
        [DataMember] public decimal? D4 { get; set; }
        [DataMember] public decimal? E1 { get; set; }
        [DataMember] public decimal? E2 { get; set; }
        [DataMember] public decimal? E3 { get; set; }
        [DataMember] public decimal? E4 { get; set; }
        [DataMember] public int Ranges { get; set; }
        [DataMember] public string Class { get; set; }
        [DataMember] public string CellId { get; set; }
        [DataMember] public string Configuration { get; set; }
        [DataMember] public string InstrumentType { get; set; }
        [DataMember] public string RangeType { get; set; }
        [DataMember] public string UnitOfMeasure { get; set; }
    }

    /// <summary>
    /// A catalogue entry of a model's weighing configuration with its test settings.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class ConfigurationWeighing : DeviceConfigurationWeighing
    {
        [DataMember] public EccentricityConfiguration Eccentricity { get; set; }
        [DataMember] public LinearityConfiguration Linearity { get; set; }
        [DataMember] public RepeatabilityConfiguration Repeatability { get; set; }
        [DataMember] public SensitivityConfiguration Sensitivity { get; set; }
        [DataMember] public TemperatureConfiguration[] TemperatureList { get; set; }
        [DataMember] public TemperatureTolerance TemperatureTolerance { get; set; }
    }

    [Serializable, DataContract]
    public class EccentricityConfiguration
    {
        [DataMember] public string PlatterShape { get; set; }
        [DataMember] public decimal? ReferenceWeight { get; set; }
        [DataMember] public decimal? Tolerance { get; set; }
    }

    [Serializable, DataContract]
    public class LinearityConfiguration
    {
        [DataMember] public decimal? ReferenceWeight { get; set; }
        [DataMember] public decimal? Tolerance { get; set; }
        [DataMember] public decimal? MaxCap { get; set; }
        [DataMember] public decimal? Increment { get; set; }
        [DataMember] public bool Absolute { get; set; }
    }

    [Serializable, DataContract]
    public class RepeatabilityConfiguration
    {
        [DataMember] public decimal? ReferenceWeight { get; set; }
        [DataMember] public decimal? Tolerance { get; set; }
        [DataMember] public int Points { get; set; }
    }

    [Serializable, DataContract]
    public class SensitivityConfiguration
    {
        [DataMember] public decimal? ReferenceWeight { get; set; }
        [DataMember] public decimal? Tolerance { get; set; }
        [DataMember] public string WeightClass { get; set; }
        [DataMember] public decimal? SensitivityDrift { get; set; }
        [DataMember] public string SensitivityDriftUnitOfMeasure { get; set; }
    }

    [Serializable, DataContract]
    public class TemperatureConfiguration
    {
        [DataMember] public int Order { get; set; }
        [DataMember] public int TimeInterval { get; set; }
        [DataMember] public int TargetTemp { get; set; }
        [DataMember] public long ToleranceAbove { get; set; }
        [DataMember] public long ToleranceBelow { get; set; }
        [DataMember] public string UnitOfMeasure { get; set; }
    }

    [Serializable, DataContract]
    public class TemperatureTolerance
    {
        [DataMember] public long ToleranceAbove { get; set; }
        [DataMember] public long ToleranceBelow { get; set; }
        [DataMember] public string UnitOfMeasure { get; set; }
        [DataMember] public double TemperatureReadability { get; set; }
        [DataMember] public double? MoisturecSmartCalReadabilityValue { get; set; }
        [DataMember] public double? MoisturecSmartCalTestTempValue { get; set; }
        [DataMember] public double? MoisturecSmartCalTestTimeValue { get; set; }
        [DataMember] public double? MoisturecSmartCalTest70Value { get; set; }
        [DataMember] public double? MoisturecSmartCalTest70TolValuePlus { get; set; }
        [DataMember] public double? MoisturecSmartCalTest70TolValueMinus { get; set; }
        [DataMember] public double? MoisturecSmartCalTest100Value { get; set; }
        [DataMember] public double? MoisturecSmartCalTest100TolValuePlus { get; set; }
        [DataMember] public double? MoisturecSmartCalTest100TolValueMinus { get; set; }
        [DataMember] public double? MoisturecSmartCalTest130Value { get; set; }
        [DataMember] public double? MoisturecSmartCalTest130TolValuePlus { get; set; }
        [DataMember] public double? MoisturecSmartCalTest130TolValueMinus { get; set; }
        [DataMember] public double? MoisturecSmartCalTest160Value { get; set; }
        [DataMember] public double? MoisturecSmartCalTest160TolValuePlus { get; set; }
        [DataMember] public double? MoisturecSmartCalTest160TolValueMinus { get; set; }
    }

    /// <summary>
    /// A piece of test equipment (weight set, thermometer, burette, ...) with its type-specific
    /// details as XML text.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class Equipment
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public EquipmentType EquipmentType { get; set; }
        [DataMember] public EquipmentClass EquipmentClass { get; set; }
        [DataMember] public string EquipmentNumber { get; set; }
        [DataMember] public string CertificateNumber { get; set; }
        [DataMember] public DateTime? DateOfIssue { get; set; }
        [DataMember] public DateTime? CalibrationDueDate { get; set; }
        [DataMember] public string CalibrationLab { get; set; }
        [DataMember] public string Description1 { get; set; }
        [DataMember] public string Description2 { get; set; }
        [DataMember] public bool IsPrimary { get; set; }
        [DataMember] public bool IsFavorite { get; set; }
        [DataMember] public bool IsCustom { get; set; }
        [DataMember] public bool EditingLocked { get; set; }
        [DataMember] public short? SortOrder { get; set; }
        [DataMember] public string Details { get; set; }
        [DataMember] public string ModelType { get; set; }
        [DataMember] public string SensorModelType { get; set; }
        [DataMember] public string SensorSerialNumber { get; set; }
        [DataMember] public string ChipId { get; set; }
        [DataMember] public string FirmwareVersion { get; set; }
        [DataMember] public string Supplier { get; set; }
        [DataMember] public string[] CertificationCases { get; set; }
        [DataMember] public string BuretteType { get; set; }
        [DataMember] public double? BuretteVolume { get; set; }
        [DataMember] public double? Uncertainty { get; set; }
        [DataMember] public bool ReferenceBuretteIsSerialNoOnGlass { get; set; }
        [DataMember] public double? TrimmingResistorCertifiedValue { get; set; }
        [DataMember] public bool Certified { get; set; }
        [DataMember] public string UnitOfMeasure { get; set; }
        [DataMember] public Dimension NominalDimension { get; set; }
        [DataMember] public Dimension ActualDimension { get; set; }
        /// <summary>Equipment the registry keeps but marks removed (equipment lists leave it out).</summary>
        [DataMember] public bool IsDeleted { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class EquipmentType
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string Name { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class EquipmentClass
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string Name { get; set; }
    }

    /// <summary>
    /// A barcode reading system's configuration as the device registry holds it: the instrument
    /// (reader) type.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class DeviceBarcodeConfiguration
    {
        [DataMember] public string BarcodeInstrumentType { get; set; }
    }

    /// <summary>
    /// Box dimensions as the service stores them (the service spells the height "Heigth").
    /// </summary>
    /// <summary>
    /// The configuration a dimensioner is registered with: object size limits, readability and
    /// tolerance per axis, and its conveyor speed.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class DeviceDimensioningConfiguration
    {
        [DataMember] public string Type { get; set; }
        [DataMember] public Models.Dimension Tolerance { get; set; }
        [DataMember] public Models.Dimension MinObjectSize { get; set; }
        [DataMember] public Models.Dimension MaxObjectSize { get; set; }
        [DataMember] public Models.Dimension Readability { get; set; }
        [DataMember] public string UnitOfMeasure { get; set; }
        [DataMember] public double? MaxConveyorSpeed { get; set; }
        [DataMember] public string ConveyorSpeedUnitOfMeasure { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class Dimension
    {
        [DataMember] public double Heigth { get; set; }
        [DataMember] public double Width { get; set; }
        [DataMember] public double Length { get; set; }
    }

    /// <summary>
    /// Specification data saved per device and certificate code, as XML text.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class Specification
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public long DeviceId { get; set; }
        [DataMember] public string Certificate { get; set; }
        [DataMember] public string Data { get; set; }
        [DataMember] public Device Device { get; set; }
    }

    /// <summary>
    /// A calibration and measurement capability of a service provider.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class CalibrationAndMeasurementCapability
    {
        [DataMember] public bool? Deleted { get; set; }
        [DataMember] public string InterpolationUnitOfMeasure1 { get; set; }
        [DataMember] public string InterpolationUnitOfMeasure2 { get; set; }
        [DataMember] public decimal? InterpolationValue1 { get; set; }
        [DataMember] public decimal? InterpolationValue2 { get; set; }
        [DataMember] public string LinearInterceptUnitOfMeasure { get; set; }
        [DataMember] public decimal? LinearInterceptValue { get; set; }
        [DataMember] public decimal? LinearSlopeValue { get; set; }
        [DataMember] public int ServerCmcId { get; set; }
        [DataMember] public string ServiceProviderNumber { get; set; }
        [DataMember] public string StepUnitOfMeasure { get; set; }
        [DataMember] public decimal? StepValue { get; set; }
        [DataMember] public bool Substitution { get; set; }
        [DataMember] public decimal? TestLoadLessThanOrEqualValue { get; set; }
        [DataMember] public decimal TestLoadMoreThanValue { get; set; }
        [DataMember] public string UnitOfMeasureLessThanOrEqual { get; set; }
        [DataMember] public string UnitOfMeasureMoreThan { get; set; }
        [DataMember] public string WeightSetType { get; set; }
        [DataMember] public string WeightSetClass { get; set; }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public class RevenueRange
    {
        [DataMember] public long Id { get; set; }
        [DataMember] public string Name { get; set; }
    }
}
