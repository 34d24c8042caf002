/*
 * Carries one weighing device as an immutable record with init-only properties. It holds the
 * device's identity and measurement settings, its manufacturer and class, the terminal it is
 * attached to, asset numbers, a description and building, floor and room location. Its weighing
 * ranges are kept as an array of range records.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto
{
    public record WeighingDeviceDto : OpinionatedDto
    {
        public int DeviceId { get; init; }
        public string ModelName { get; init; }
        public string SerialNumber { get; init; }
        public DeviceType DeviceType { get; init; }
        public MassUnitOfMeasure UnitOfMeasure { get; init; }
        public InstrumentType InstrumentType { get; init; }
        public string AlternateModelName { get; init; }
        public string Manufacturer { get; init; }
        public string DeviceClass { get; init; }
        public string TerminalAssetNumber { get; init; }
        public string TerminalModel { get; init; }
        public string TerminalSerialNumber { get; init; }
        public string AssetNumber { get; init; }
        public string AlternateAssetNumber { get; init; }
        public string Description { get; init; }
        public string Building { get; init; }
        public string Floor { get; init; }
        public string Room { get; init; }
        /// <summary>
        /// Record equality compares this array by reference, so two devices whose ranges hold equal
        /// values are unequal unless they share one array instance.
        /// </summary>
        public WeighingRangeDto[] Ranges { get; init; }
    }
}
