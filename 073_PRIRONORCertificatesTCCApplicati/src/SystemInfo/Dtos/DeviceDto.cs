using PRIRONOR.Certificates.Shared.Application.Common.Dto;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;

/// <summary>
/// Represents an available tcc device.
/// </summary>
/// <param name="Id">Id of the device.</param>
/// <param name="SystemTag">Device SystemTag.</param>
/// <param name="ModelName">Device Model Name.</param>
/// <param name="SerialNumber">Device Serial Number.</param>
/// <param name="AssetNumber">Device Asset Number.</param>
/// <param name="Manufacturer">Device Manufacturer.</param>
/// <param name="SoftwareVersion">Device Software Version.</param>
/// <param name="Building">Device Building.</param>
/// <param name="Floor">Device Floor.</param>
/// <param name="Room">Device Room.</param>
public record DeviceDto(
  long   Id,
  string SystemTag,
  string ModelName,
  string SerialNumber,
  string AssetNumber,
  string Manufacturer,
  string SoftwareVersion,
  string Building,
  string Floor,
  string Room
) : OpinionatedDto;
