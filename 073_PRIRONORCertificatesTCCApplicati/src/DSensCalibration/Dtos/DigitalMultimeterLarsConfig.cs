/*
 * Init-only record identifying a digital multimeter by model type, serial number and manufacturer.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;

public record DigitalMultimeterLarsConfig
{
    public string ModelType { get; init; }
    public string SerialNumber { get; init; }
    public string Manufacturer { get; init; }
}
