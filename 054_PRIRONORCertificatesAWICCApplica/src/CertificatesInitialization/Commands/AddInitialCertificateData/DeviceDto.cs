/*
 * Holds the weighing device returned by the device service, which the handler maps into the device
 * candidate. It carries identification strings, units of measure, lane and belt settings,
 * high-resolution switches for the test kinds, and the device's conveyors.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
	public class DeviceDto
	{
		public int Id { get; set; }
		public string SerialNumber { get; set; }
		public string ModelName { get; set; }
		public string DeviceType { get; set; }
		public string AutomaticWeighingType { get; set; }
		public string AlternateAssetId { get; set; }
		public string Class { get; set; }
		public string Manufacturer { get; set; }
		public string AssetNumber { get; set; }
		public string AlternateModelName { get; set; }
		public string MassUnitOfMeasure { get; set; }
		public string SpeedUnitOfMeasure { get; set; }
		public int NumberOfLanes { get; set; }
		public decimal MaxBeltSpeed { get; set; }
		public bool IsBidirectional { get; set; }
		public decimal LaneWidth { get; set; }
		public string LengthUnitOfMeasure { get; set; }
		public string BeltDirection { get; set; }
		/// <summary>
		/// Starts as an empty instance, so mapping Location does not meet null by default.
		/// </summary>
		public DeviceLocationDto Location { get; set; } = new DeviceLocationDto();
		public bool HighResolutionByRange { get; set; }
		public bool UseHighResolutionForStaticTests { get; set; }
		public bool UseHighResolutionForDynamicTests { get; set; }
		public bool UseHighResolutionForPackageCalibrationTests { get; set; }
		public ReadOnlyCollection<ConveyorDto> Conveyors { get; set; }
		/// <summary>
		/// The setter is internal, so only code in this assembly can set this flag.
		/// </summary>
		public bool SkipAsFound { get; internal set; }
		/// <summary>
		/// Nullable, so an absent value stays null rather than becoming zero.
		/// </summary>
		public decimal? HighResolution { get; set; }
	}
}
