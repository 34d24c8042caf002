// Stand-in for the device service of the PRIRONOR.TD.Contracts library and its client (neither is
// served by any registry, the server is not available here): the contract the program calls and an
// in-process client over the data folder named by the appSettings key "td:DataFolder". Each device's
// automatic weighing data is the file automaticWeighing/<device id>.xml; a device without one is
// answered with the service's DeviceNotFoundFault.
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml.Serialization;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.TD.Contracts.Devices.Faults;

namespace PRIRONOR.TD.Contracts.Devices
{
    public interface IDeviceService
    {
        /// <summary>Throws FaultException&lt;DeviceNotFoundFault&gt; for an unknown device.</summary>
        Device GetAutomaticWeighingDevice(int deviceId);
    }

    public static class DeviceServiceExtensions
    {
        /// <summary>The device's automatic weighing data, or null when the service knows no such device.</summary>
        public static Device TryGetAutomaticWeighingDevice(this IDeviceService service, int deviceId)
        {
            try
            {
                return service.GetAutomaticWeighingDevice(deviceId);
            }
            catch (FaultException<DeviceNotFoundFault>)
            {
                return null;
            }
        }
    }
}

namespace PRIRONOR.TD.Contracts.Clients.Devices.Impl
{
    public class DeviceServiceClient : IDeviceService, IDisposable
    {
        private readonly DataFolder _folder;

        public DeviceServiceClient(Binding binding, EndpointAddress address) : this(binding, address, DataFolder.FromSettings()) { }

        public DeviceServiceClient(Binding binding, EndpointAddress address, DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
            Endpoint = new ServiceEndpoint(new ContractDescription(nameof(IDeviceService)), binding, address);
        }

        /// <summary>The endpoint the client was made for; the stand-in answers in-process.</summary>
        public ServiceEndpoint Endpoint { get; }

        public Device GetAutomaticWeighingDevice(int deviceId)
        {
            var file = _folder.File(Path.Combine("automaticWeighing", deviceId + ".xml"));
            if (!File.Exists(file))
                throw new FaultException<DeviceNotFoundFault>(new DeviceNotFoundFault { DeviceId = deviceId }, $"Device {deviceId} not found.");
            using (var stream = File.OpenRead(file))
                return (Device) new XmlSerializer(typeof(Device)).Deserialize(stream);
        }

        public void Dispose() { }
    }
}
