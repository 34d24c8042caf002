/*
 * Identifies a board by its serial number and two software versions.
 */
namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public record CoulometerBoardComponentInfo(
    string SerialNumber,
    string SoftwareVersion,
    string TitratorSoftwareVersion
);
