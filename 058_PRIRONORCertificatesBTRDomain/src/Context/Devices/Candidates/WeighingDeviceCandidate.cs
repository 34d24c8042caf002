using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates
{
    /// <summary>
    /// A weighing device as the device registry (or the device selection screen) gives it.
    /// </summary>
    public record WeighingDeviceCandidate
    {
        public int DeviceId { get; init; }
        public DeviceType Type { get; init; }
        public InstrumentType InstrumentType { get; init; }
        public string Model { get; init; }
        public string SerialNumber { get; init; }
        public MassUnitOfMeasure UnitOfMeasure { get; init; }
        public string AlternateModel { get; init; }
        public DeviceClass Class { get; init; }
        public string Manufacturer { get; init; }
        public string AssetNumber { get; init; }
        public string AlternateAssetNumber { get; init; }
        public string Description { get; init; }
        public DeviceLocationCandidate Location { get; init; }
        public IReadOnlyCollection<WeighingDeviceRangeCandidate> Ranges { get; init; } = new WeighingDeviceRangeCandidate[0];
    }

    public record WeighingDeviceRangeCandidate
    {
        public int RangeNumber { get; init; }
        public Numeric Capacity { get; init; }
        public Numeric Readability { get; init; }
        public Numeric? Verification { get; init; }
    }

    public record RemoveWeighingDeviceCandidate
    {
        public DeviceId DeviceId { get; init; }
    }
}
