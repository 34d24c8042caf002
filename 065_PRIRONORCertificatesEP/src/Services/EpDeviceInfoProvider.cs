/*
 * Answers questions about the weighing device from the EP certificate model held in the
 * repository: unit, capacity, instrument type, display mode, id, and which weighing range fits a
 * value, a readability, a precision or a neighbouring position. Each member fetches the model
 * again and blocks on the repository task, so every call is synchronous and sees the stored state
 * at that moment. Domain range models are mapped to WeighingRangeDto through the type mapper.
 * Lookups given a null range or id return null without reading the repository.
 * GetHighResolutionedRangeReadability is the exception: it throws.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.EP.Domain;

namespace PRIRONOR.Certificates.EP.Services
{
    public class EpDeviceInfoProvider : IDeviceInfoProvider
    {
        private readonly IEntityRepository<EpCertificateModel> _certificateRepository;
        private readonly ITypeMapper _typeMapper;

        public EpDeviceInfoProvider([NotNull] IEntityRepository<EpCertificateModel> certificateRepository, [NotNull] ITypeMapper typeMapper)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public MassUnitOfMeasure GetDeviceUnitOfMeasure()
            => _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.WeighingUnitOfMeasure;

        public Numeric GetMaxCapacity()
            => _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.GetDeviceMaxCapacity();

        /// <summary>
        /// Null when the device has no range for the value; only a range that was found is mapped.
        /// </summary>
        public WeighingRangeDto GetRangeForValueIfExists(decimal value)
        {
            var range = _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.TryFindRangeForValue(value);
            return range != null ? _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel, WeighingRangeDto>(range) : null;
        }

        public WeighingRangeDto GetRangeByReadabilityValueIfExists(decimal readabiilty)
        {
            var range = _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.TryFindRangeByReadabilityValue(readabiilty);
            return range != null ? _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel, WeighingRangeDto>(range) : null;
        }

        /// <summary>
        /// As an iterator this method does not read the repository until enumeration starts, and
        /// again on each enumeration; a null range in the result is kept as null and not mapped.
        /// </summary>
        public IEnumerable<WeighingRangeDto> GetRangesForPrecisionValue(int precision)
        {
            var ranges = _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.FindRangesForPrecisionValue(precision);
            foreach (var range in ranges)
            {
                yield return range == null ? null : _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel, WeighingRangeDto>(range);
            }
        }

        /// <summary>
        /// Only the RangeId of the DTO is used to find the next range.
        /// </summary>
        public WeighingRangeDto GetNextRangeIfExists(WeighingRangeDto range)
        {
            if (range == null)
                return null;
            var outRange = _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.TryFindNextRange(range.RangeId);
            return outRange != null ? _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel, WeighingRangeDto>(outRange) : null;
        }

        public WeighingRangeDto GetPreviousRangeIfExists(WeighingRangeId range)
        {
            if (range == null)
                return null;
            var outRange = _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.TryFindPreviousRange(range);
            return outRange != null ? _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel, WeighingRangeDto>(outRange) : null;
        }

        public WeighingRangeDto GetPreviousRangeIfExists(WeighingRangeDto range)
        {
            if (range == null)
                return null;
            var outRange = _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.TryFindPreviousRange(range.RangeId);
            return outRange != null ? _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel, WeighingRangeDto>(outRange) : null;
        }

        /// <summary>
        /// RangeExists is checked first, so FindRange is only called for ids the device knows; an
        /// unknown id gives null.
        /// </summary>
        public WeighingRangeDto GetRangeIfExists(WeighingRangeId range)
        {
            if (range == null)
                return null;
            var cert = _certificateRepository.GetFromRepository().GetAwaiter().GetResult();
            var outRange = cert.Device.RangeExists(range) ? cert.Device.FindRange(range) : null;
            return outRange != null ? _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel, WeighingRangeDto>(outRange) : null;
        }

        public WeighingRangeDto GetNextRangeIfExists(WeighingRangeId range)
        {
            if (range == null)
                return null;
            var outRange = _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.TryFindNextRange(range);
            return outRange != null ? _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel, WeighingRangeDto>(outRange) : null;
        }

        public TD.Contracts.Devices.Enums.InstrumentType GetInstrumentType()
            => _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.InstrumentType;

        /// <summary>
        /// The stored mode is cast to DeviceDisplayMode, so the two enums must share numeric
        /// values. The high-resolution value may be null.
        /// </summary>
        public (DeviceDisplayMode, Numeric?) GetDisplayMode()
        {
            var cert = _certificateRepository.GetFromRepository().GetAwaiter().GetResult();
            return ((DeviceDisplayMode)cert.Tests.DisplayMode.Mode, cert.Tests.DisplayMode.HighResolutionValue);
        }

        /// <summary>
        /// In high-resolution mode every range gets the stored display value; in any other mode
        /// each range keeps its own D value. Example: high resolution with 0.001 gives 0.001 for
        /// every range; otherwise a range with DValue 0.01 gives 0.01. High-resolution mode with no
        /// stored value throws InvalidOperationException from Value.
        /// </summary>
        public Numeric GetHighResolutionedRangeReadability(WeighingRangeDto range)
        {
            if (range == null)
                throw new ArgumentNullException(nameof(range));
            var (mode, readability) = GetDisplayMode();
            return mode == DeviceDisplayMode.HighResolution ? readability.Value : range.DValue;
        }

        /// <summary>
        /// An unknown or null id gives a null DTO, so the overload above throws
        /// ArgumentNullException.
        /// </summary>
        public Numeric GetHighResolutionedRangeReadability(WeighingRangeId range)
            => GetHighResolutionedRangeReadability(GetRangeIfExists(range));

        /// <summary>
        /// The task is already complete when it is returned, because the repository call above
        /// blocks.
        /// </summary>
        public Task<WeighingDeviceDto> GetDeviceInfo(CancellationToken cancellationToken)
        {
            var cert = _certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device;
            return Task.FromResult(_typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceModel, WeighingDeviceDto>(cert));
        }

        /// <summary>
        /// Value unwraps the result of DeviceId.Create for the stored device id.
        /// </summary>
        public DeviceId GetDeviceId()
            => DeviceId.Create(_certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.DeviceId).Value;

        /// <summary>
        /// These four properties fetch the model again on each read and pass the device's finest or
        /// coarsest range to the mapper with no null check.
        /// </summary>
        public WeighingRangeDto FinestRangeByReadability => _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel,
            WeighingRangeDto>(_certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.GetDeviceFinestRangeByReadability());
        public WeighingRangeDto CoarsestRangeByReadability => _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel,
            WeighingRangeDto>(_certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.GetDeviceCoarsestRangeByReadability());
        public WeighingRangeDto FinestRangeByCapacity => _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel,
            WeighingRangeDto>(_certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.GetDeviceFinestRangeByCapacity());
        public WeighingRangeDto CoarsestRangeByCapacity => _typeMapper.Map<Shared.Domain.WeighingDeviceDetailsData.WeighingDeviceRangeModel,
            WeighingRangeDto>(_certificateRepository.GetFromRepository().GetAwaiter().GetResult().Device.GetDeviceCoarsestRangeByCapacity());
    }
}
