/*
 * Carries only the digital multimeter's serial number as an immutable record.
 */
namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public sealed record DigitalMultimeterLarsConfig(string SerialNumber);
