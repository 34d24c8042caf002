/*
 * Creates a device info provider for one device: it loads the weighing device for the id from the
 * repository and passes it to BtrDeviceInfoProvider with the type mapper.
 */
using System;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Domain.Factories.Impl
{
    public class DeviceInfoProviderFactory : IDeviceInfoProviderFactory
    {
        private readonly IWeighingDevicesRepository _weighingDevices;
        private readonly ITypeMapper _typeMapper;
        /// <summary>
        /// A null dependency throws here, when the factory is built, rather than later in
        /// GetInfoProvider.
        /// </summary>
        public DeviceInfoProviderFactory(IWeighingDevicesRepository weighingDevices, ITypeMapper typeMapper)
        {
            _weighingDevices = weighingDevices ?? throw new ArgumentNullException(nameof(weighingDevices));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        /// <summary>
        /// Blocks the calling thread until the asynchronous repository lookup finishes, then takes
        /// its Value as the device for the provider.
        /// </summary>
        public IDeviceInfoProvider GetInfoProvider(DeviceId deviceId)
            => new BtrDeviceInfoProvider(_weighingDevices.GetWeighingDevice(deviceId).GetAwaiter().GetResult().Value, _typeMapper);
    }
}
