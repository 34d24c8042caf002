/*
 * Mutable record describing the set-up device and its terminal, every detail optional.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

public record class NAWIControlInstrumentSetupDeviceDto
{
    public string? SerialNumber { get; set; }

    public string? Manufacturer { get; set; }

    public string? Model { get; set; }

    public string? TerminalManufacturer { get; set; }

    public string? TerminalModel { get; set; }

    /// <summary>
    /// Plain DateTime, unlike the DateTimeOffset timestamps in the indication records.
    /// </summary>
    public DateTime? LastCalibrationDate { get; set; }
}
