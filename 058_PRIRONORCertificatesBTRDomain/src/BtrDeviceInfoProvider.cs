using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using TdEnums = PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.BTR.Domain
{
    /// <summary>
    /// The ranges, unit and type of one BTR device under test, as rounding and the indications read them. A BTR
    /// device is read in its normal display mode.
    /// </summary>
    public class BtrDeviceInfoProvider : IDeviceInfoProvider
    {
        private readonly WeighingDeviceEntity _device;
        private readonly ITypeMapper _typeMapper;

        public BtrDeviceInfoProvider(WeighingDeviceEntity device, ITypeMapper typeMapper)
        {
            _device = device ?? throw new ArgumentNullException(nameof(device));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        private IEnumerable<WeighingRangeDto> Ranges => _device.Ranges.Select(ToDto);

        private static WeighingRangeDto ToDto(WeighingDeviceRangeEntity range) => range is null
            ? null
            : new WeighingRangeDto { RangeId = range.Id, Capacity = range.Capacity, DValue = range.Readability, EValue = range.Verification };

        public WeighingRangeDto FinestRangeByReadability => ToDto(_device.Ranges.GetFinestRangeByReadability());
        public WeighingRangeDto CoarsestRangeByReadability => Ranges.OrderByDescending(r => r.DValue.OriginalValue).FirstOrDefault();
        public WeighingRangeDto FinestRangeByCapacity => Ranges.FirstOrDefault();
        public WeighingRangeDto CoarsestRangeByCapacity => ToDto(_device.Ranges.GetCoarsestRangeByCapacity());

        public Numeric GetMaxCapacity() => _device.Ranges.GetCoarsestRangeByCapacity().Capacity;

        /// <summary> The range a value is read in: above every capacity (a reading past Max), the coarsest. </summary>
        public WeighingRangeDto GetRangeForValueIfExists(decimal value) =>
            ToDto(_device.Ranges.GetValueRange(value) ?? _device.Ranges.GetCoarsestRangeByCapacity());

        public WeighingRangeDto GetRangeByReadabilityValueIfExists(decimal readabiilty) =>
            Ranges.FirstOrDefault(r => r.DValue.OriginalValue == readabiilty);

        public IEnumerable<WeighingRangeDto> GetRangesForPrecisionValue(int precision) =>
            Ranges.Where(r => r.DValue.Precision == precision);

        public WeighingRangeDto GetNextRangeIfExists(WeighingRangeId range) => range is null ? null : ToDto(_device.Ranges.GetNextRange(range));

        public WeighingRangeDto GetNextRangeIfExists(WeighingRangeDto range) => GetNextRangeIfExists(range?.RangeId);

        public WeighingRangeDto GetPreviousRangeIfExists(WeighingRangeId range) => range is null ? null : ToDto(_device.Ranges.GetPreviousRange(range));

        public WeighingRangeDto GetPreviousRangeIfExists(WeighingRangeDto range) => GetPreviousRangeIfExists(range?.RangeId);

        public WeighingRangeDto GetRangeIfExists(WeighingRangeId range) => Ranges.FirstOrDefault(r => r.RangeId == range);

        public TdEnums.MassUnitOfMeasure GetDeviceUnitOfMeasure() => _device.UnitOfMeasure;

        public TdEnums.InstrumentType GetInstrumentType() => _device.InstrumentType;

        public (DeviceDisplayMode, Numeric?) GetDisplayMode() => (DeviceDisplayMode.Normal, null);

        public Numeric GetHighResolutionedRangeReadability(WeighingRangeDto range) =>
            (range ?? throw new ArgumentNullException(nameof(range))).DValue;

        public Numeric GetHighResolutionedRangeReadability(WeighingRangeId range) =>
            GetHighResolutionedRangeReadability(GetRangeIfExists(range));

        public Task<WeighingDeviceDto> GetDeviceInfo(CancellationToken cancellationToken) =>
            Task.FromResult(_typeMapper.Map<WeighingDeviceEntity, WeighingDeviceDto>(_device));

        public DeviceId GetDeviceId() => _device.Id;
    }
}
