/*
 * Caches device lists per customer and per set of device types, and calls the wrapped service only
 * on a cache miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Services.WeighingDevice;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.CommonUi.Services.Screens.SelectWeighingDevices
{
    public class AvailableDevicesServiceCacheDecorator<T> : IAvailableDevicesService<T> where T : OpinionatedDto
    {
        private readonly IAvailableDevicesService<T> _devicesService;

        private readonly Dictionary<WeighingDevicesCacheKey, IEnumerable<T>> _devices = new Dictionary<WeighingDevicesCacheKey, IEnumerable<T>>();

        public AvailableDevicesServiceCacheDecorator(IAvailableDevicesService<T> weighingDevicesService)
        {
            _devicesService = weighingDevicesService ?? throw new ArgumentNullException(nameof(weighingDevicesService));
        }

        public async Task<IEnumerable<T>> GetAllCustomerDevices(string customerId, CancellationToken cancellationToken, params DeviceType[] deviceTypes)
        {
            // Types are sorted before hashing, so the same types in any order give one key; for
            // example, (B, A) and (A, B) both hash the sorted sequence (A, B).
            var key = new WeighingDevicesCacheKey(customerId, deviceTypes.OrderBy(d => d).GetSequenceHashCode());

            IEnumerable<T> devices;
            bool found;
            // The lock covers only the dictionary read and is released before the await, since a
            // lock cannot span an await. Two overlapping misses for one key therefore both call
            // the service.
            lock (_devices)
            {
                found = _devices.TryGetValue(key, out devices);
            }

            if (!found)
            {
                // ConfigureAwait(false) lets the continuation run on any thread; the lock around
                // the write keeps the dictionary consistent there.
                devices = await _devicesService.GetAllCustomerDevices(customerId, cancellationToken, deviceTypes).ConfigureAwait(false);
                lock (_devices)
                {
                    // Assigning through the indexer, rather than calling Add, means the later of
                    // two racing misses replaces the earlier one instead of throwing.
                    _devices[key] = devices;
                }
            }

            return devices;
        }
    }
}
