/*
 * Adapts the domain's device settings service for the application layer. Each method awaits the
 * matching domain call with the caller's cancellation token. Where the domain returns a read
 * model, the method converts it to the matching DTO through the type mapper. Maximum capacity and
 * the two device flags are returned as they are. The service keeps no state beyond its two
 * injected dependencies, and the constructor requires both to be non-null.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Services
{
    using System.Threading;
    using System.Threading.Tasks;
    using Domain.Context.Common.ReadModels.DeviceDefaults;
    using Dto;
    using global::PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
    using global::PRIRONOR.TypeMapping;
    using ArgumentNullException = System.ArgumentNullException;

    /// <summary>
    ///     Device defaults service impl.
    /// </summary>
    public class DeviceSettingsService : IDeviceSettingsService
    {
        private readonly Domain.Services.Devices.IDeviceSettingsService _deviceDefaultsService;
        private readonly ITypeMapper _typeMapper;

        public DeviceSettingsService(
            Domain.Services.Devices.IDeviceSettingsService deviceDefaultsService,
            ITypeMapper typeMapper)
        {
            _deviceDefaultsService = deviceDefaultsService ?? throw new ArgumentNullException(nameof(deviceDefaultsService));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        #region IDeviceSettingsService Members

        /// <inheritdoc />
        public async Task<DeviceSettingsDto> GetDeviceSettings(CancellationToken cancellation)
        {
            // ConfigureAwait(false) means the continuation does not return to the caller's
            // context, so the mapping may run on whichever thread completes the domain call.
            DeviceSettingsReadModel result = await _deviceDefaultsService.GetDeviceSettings(cancellation).ConfigureAwait(false);

            return _typeMapper.Map<DeviceSettingsReadModel, DeviceSettingsDto>(result);
        }

        /// <inheritdoc />
        public async Task<DeviceRangeSettingsDto> GetConveyorRangeForWeight(
            int conveyorNumber,
            decimal? weight,
            CancellationToken token,
            bool getNearestRange = false)
        {
            // The conveyor number, the possibly null weight and the getNearestRange flag are
            // passed through unchanged. Choosing the range, and what happens when none matches, is
            // left to the domain service.
            RangeDefaultsReadModel result =
                await _deviceDefaultsService.GetConveyorRangeForWeight(conveyorNumber, weight, token, getNearestRange)
                   .ConfigureAwait(false);

            // Uses the same read-model-to-DTO mapping as GetDeviceFinestRange, so both methods
            // return ranges in the same shape.
            return _typeMapper.Map<RangeDefaultsReadModel, DeviceRangeSettingsDto>(result);
        }

        /// <inheritdoc />
        public async Task<DeviceRangeSettingsDto> GetDeviceFinestRange(CancellationToken token)
        {
            RangeDefaultsReadModel result = await _deviceDefaultsService.GetDeviceFinestRange(token).ConfigureAwait(false);

            return _typeMapper.Map<RangeDefaultsReadModel, DeviceRangeSettingsDto>(result);
        }

        /// <inheritdoc />
        public async Task<decimal> GetMaxDeviceCapacity(CancellationToken token)
        {
            // A plain decimal needs no mapping, so the domain value is returned directly.
            return await _deviceDefaultsService.GetDeviceMaxCapacity(token).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<bool> HasSumScale(CancellationToken token)
        {
            return await _deviceDefaultsService.HasSumScale(token).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<bool> IsCatchWeigher(CancellationToken token)
        {
            return await _deviceDefaultsService.IsCatchWeigher(token).ConfigureAwait(false);
        }

        #endregion
    }
}
