/*
 * Init-only config record implementing ILarsDataConfig, with nested micrometer settings.
 */
namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

using Lars;

public record BuretteDriveLarsConfig : ILarsDataConfig
{
	public string TestName { get; init; } = default!;

	public string SerialNumber { get; init; } = default!;

	/// <summary>
	/// An int here, unlike the decimal calculation-settings StrokeLength.
	/// </summary>
	public int StrokeLength { get; init; }

	public MicrometerLarsConfig Micrometer { get; init; } = default!;
}
