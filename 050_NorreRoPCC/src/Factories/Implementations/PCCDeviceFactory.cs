/*
 * Builds a PCCDevice by resolving an instance from the service locator and mapping the whole
 * Device onto it with the injected type mapper.
 */
using NorreRo.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.Factories.Implementations
{
    public class PCCDeviceFactory : IPCCDeviceFactory
    {
        private readonly ITypeMapper _mapper;

        public PCCDeviceFactory(ITypeMapper mapper)
        {
            _mapper = mapper;
        }

        public PCCDevice CreateDevice(Device device)
        {
            // PCCDevice is registered as transient, so each call starts from a new object.
            var pccDevice = MiracalServiceLocator.Bootstrap.Resolve<PCCDevice>();
            return _mapper.Map<Device, PCCDevice>(device, pccDevice);
        }
    }
}
