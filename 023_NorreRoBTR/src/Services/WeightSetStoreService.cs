/*
 * Keeps a per-device true/false flag for storing weight sets for the next certificate. The methods
 * without a parameter resolve the device through IDeviceIdProvider and hand off to the overloads
 * that take a DeviceId. The dictionary lives only in this instance.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BTR.Services
{
    public class WeightSetStoreService : IDeviceWeightSetStoreService, IWeightSetStoreService
    {
        private readonly IDeviceIdProvider _idProvider;
        /// <summary>
        /// Maps each device to its flag. A device that is missing counts the same as false.
        /// </summary>
        private readonly Dictionary<DeviceId, bool> _weightSetsStore = new Dictionary<DeviceId, bool>();

        public WeightSetStoreService(IDeviceIdProvider idProvider)
        {
            _idProvider = idProvider ?? throw new ArgumentNullException(nameof(idProvider));
        }

        public void StoreForNextCertificate(IReadOnlyCollection<WeightSetDto> weightSets, bool useCmv)
        {
            // The entry for the current device is set to true and nothing else from the arguments
            // is kept.
            _weightSetsStore[_idProvider.CurrentDeviceId().Value] = true;
        }

        public void ClearStoreForNextCertificate()
        {
            this.ClearStoreForNextCertificate(this._idProvider.CurrentDeviceId().Value);
        }

        public bool GetStoreForNextCertificate()
        {
            return this.GetStoreForNextCertificate(this._idProvider.CurrentDeviceId().Value);
        }

        public void ClearStoreForNextCertificate(DeviceId deviceId)
        {
            // Clearing writes false instead of removing the key, so the device stays in the
            // dictionary.
            _weightSetsStore[deviceId] = false;
        }

        public bool GetStoreForNextCertificate(DeviceId deviceId)
        {
            // Devices that were never stored return false without throwing. A stored device
            // returns its last value.
            return _weightSetsStore.ContainsKey(deviceId) && _weightSetsStore[deviceId];
        }
    }
}
