using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Services.WeighingDevice
{
    /// <summary>
    /// The devices the device registry holds for a customer, of the given device types (all types
    /// when none is given), each mapped to T. A device that fails to map is logged and left out.
    /// </summary>
    public class ArmAvailableDevicesProvider<T> : IAvailableDevicesService<T>
        where T : OpinionatedDto
    {
        private const string DeviceMappingError = "{0} mapping error for the device with serial number {1}";
        private readonly IArmService _armService;
        private readonly ITypeMapper _typeMapper;
        private readonly IEnumConverter<DeviceType> _deviceTypeConverter;

        public ArmAvailableDevicesProvider(IArmService armService, ITypeMapper typeMapper, IEnumConverter<DeviceType> deviceTypeConverter)
        {
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _deviceTypeConverter = deviceTypeConverter ?? throw new ArgumentNullException(nameof(deviceTypeConverter));
        }

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public async Task<IEnumerable<T>> GetAllCustomerDevices(string customerId, CancellationToken cancellationToken, params DeviceType[] deviceTypes)
        {
            var devices = await _armService.GetDevicesByCustomerIdAsync(long.Parse(customerId, CultureInfo.InvariantCulture)).ConfigureAwait(false);

            cancellationToken.ThrowIfCancellationRequested();

            return (devices ?? Array.Empty<Device>())
                .Select(x =>
                {
                    try
                    {
                        if (deviceTypes != null && deviceTypes.Length > 0 && !deviceTypes.Contains(_deviceTypeConverter.ConvertToEnum(x.ModelType)))
                        {
                            return null;
                        }

                        return _typeMapper.Map<Device, T>(x);
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn(string.Format(CultureInfo.InvariantCulture, DeviceMappingError, typeof(T).Name, x.SerialNumber), ex);
                        return null;
                    }
                })
                .Where(x => x != null)
                .ToArray();
        }
    }
}
