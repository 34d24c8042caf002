/*
 * Flat device record: a numeric id, plain-string identifiers and a building-floor-room location.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos
{
    /// <summary>
    /// Being a positional record, its value equality covers every listed property.
    /// </summary>
    public record DeviceDto(long Id, string ModelName, string SerialNumber, string AssetNumber, string Manufacturer, string SofwareVersion, string Building, string Floor, string Room) : OpinionatedDto;
}
