/*
 * Holds only the serial number of a resistor box's LARS configuration.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;

public record ResistorBoxLarsConfig
{
	public string SerialNumber { get; init; }
}
