/*
 * Groups the stage, lane and conveyor numbers that locate a test.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

public record CertificateStaticTestIdDataModel
{
	/// <summary>
	/// Written to JSON as the enum member's name, not its number.
	/// </summary>
	[JsonConverter(typeof(StringEnumConverter))]
	public StageDataModel Stage { get; set; }

	public int LaneNumber { get; set; }

	public int ConveyorNumber { get; set; }
}
