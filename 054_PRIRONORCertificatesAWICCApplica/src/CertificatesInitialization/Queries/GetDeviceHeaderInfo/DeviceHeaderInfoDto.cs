using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceHeaderInfo;

/// <summary>
/// A data transfer object (DTO) representing device header information.
/// </summary>
[ExcludeFromCodeCoverage]
public record DeviceHeaderInfoDto
{
   /// <summary>
   /// Gets or sets the serial number of the device.
   /// </summary>
   /// <value>The serial number of the device as a string. Required.</value>
   public string SerialNumber { get; set; }

   /// <summary>
   /// Gets or sets the model name of the device.
   /// </summary>
   /// <value>The model name of the device as a string. Required.</value>
   public string ModelName { get; set; }

   /// <summary>
   /// Gets or sets the class (e.g., Nti, Mpe or Cljc) of the device.
   /// </summary>
   /// <value>The validate device class as a string. Required.</value>
   public string Class { get; set; }

   /// <summary>
   /// Gets or sets the mass unit of measure of the device.
   /// </summary>
   /// <value>The mass unit of measure of the device as a string. Required.</value>
   public string MassUnitOfMeasure { get; set; }

   /// <summary>
   /// Gets or sets the automatic weighing type of the device.
   /// </summary>
   /// <value>The automatic weighing (Aw) type of the device as a string. Required.</value>
   public string AutomaticWeighingType { get; set; }

   /// <summary>
   /// Gets or sets the number of lanes (gates) on the device.
   /// </summary>
   /// <value>The number of lanes on the device as an integer. Required.</value>
   public int NumberOfLanes { get; set; }

   /// <summary>
   /// Gets or sets the number of conveyors (scales) on the device.
   /// </summary>
   /// <value>The number of conveyors on the device as an integer. Required.</value>
   public int NumberOfConveyors { get; set; }

   /// <summary>
   /// Gets or sets the optional alternate model name of the device.
   /// </summary>
   /// <value>The alternate model name of the device, or <c>null</c> if not specified.</value>
   public string AlternateModelName { get; set; }

   /// <summary>
   /// Gets or sets whether the Aw device has bi-directional weighing or not.
   /// </summary>
   /// <value><c>True</c> if Aw device is bi-directional, otherwise <c>false</c> for uni-directional.</value>
   public bool IsBidirectional { get; set; }

   /// <summary>
   /// Gets or sets a value indicating the belt direction of the device's conveyors.
   /// </summary>
   /// <value>The belt direction as a list item of string (<c>Left to right conveyor</c> or <c>right to left conveyor</c>), or <c>null</c> if not specified.</value>
   public string BeltDirection { get; set; }

   /// <summary>
   /// Gets or sets a value indicating whether to skip the as-found section in certificates.
   /// </summary>
   /// <value><c>True</c> to skip the as-found section, otherwise <c>false</c>.</value>
   public bool SkipAsFound { get; set; }
}
