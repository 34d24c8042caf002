/*
 * Carries only the generator interface tester's serial number as an immutable record.
 */
namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public sealed record GeneratorInterfaceTesterLarsConfig(string SerialNumber);
