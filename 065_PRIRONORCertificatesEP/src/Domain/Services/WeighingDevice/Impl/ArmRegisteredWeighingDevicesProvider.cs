/*
 * Loads every device registered for a customer from _armService and turns each Device into a
 * WeighingDeviceModel with _typeMapper. A device that fails to map is logged as a warning and
 * dropped, so one bad record does not fail the whole list. The result is a lazy sequence, so the
 * mapping runs when the caller enumerates it.
 */
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;

namespace PRIRONOR.Certificates.EP.Domain.Services.WeighingDevice.Impl
{
    public class ArmRegisteredWeighingDevicesProvider : IRegisteredWeighingDevicesProvider
    {
        private const string DeviceMappingError = "WeighingDeviceModel mapping error for the Device with serial number {0}";
        private readonly ILogger _logger;
        private readonly IArmService _armService;
        private readonly ITypeMapper _typeMapper;

        public ArmRegisteredWeighingDevicesProvider(ILogger logger, IArmService armService, ITypeMapper typeMapper)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<IEnumerable<WeighingDeviceModel>> GetAllCustomerDevices(string customerId, CancellationToken cancellationToken)
        {
            // long.Parse throws if customerId is null or not a whole number in the current
            // culture, before the service is called.
            var allDevices = await _armService.GetDevicesByCustomerIdAsync(long.Parse(customerId)).ConfigureAwait(false);

            // The service call takes no token, so cancellation is checked only after it returns; a
            // cancel during the call takes effect here.
            cancellationToken.ThrowIfCancellationRequested();

            // Select is deferred, so mapping and any warnings happen on each enumeration of the
            // returned sequence, not inside this method.
            return allDevices.Select(x =>
            {
                try
                {
                    return _typeMapper.Map<Device, WeighingDeviceModel>(x);
                }
                catch (Exception ex)
                {
                    // The failed device becomes null and is then removed by the Where below.
                    _logger.Warn(string.Format(CultureInfo.InvariantCulture, DeviceMappingError, x.SerialNumber), ex);
                    return null;
                }
            })
            .Where(x => x != null);
        }
    }
}
