/*
 * Pairs the component's software version with the titrator software version string.
 */
namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

public record BuretteDriveComponentInfoDto(string SoftwareVersion, string TitratorSoftwareVersion);
