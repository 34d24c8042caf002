/*
 * Turns a stored Device into a GALRITIADevice: it takes a fresh instance from the service locator,
 * and the injected type mapper copies the device onto it and returns the mapped result.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.GALRITIA.Factories;
using PRIRONOR.Certificates.GALRITIA.Models;
using PRIRONOR.TypeMapping;
using NorreRo.Core;

namespace NorreRo.GALRITIA.Factories
{
    public class GALRITIADeviceFactory : IPHIRDeviceFactory
    {
        private readonly ITypeMapper _mapper;

        public GALRITIADeviceFactory(ITypeMapper mapper)
        {
            _mapper = mapper;
        }

        public GALRITIADevice CreateDevice(Device device)
        {
            GALRITIADevice galritiaDevice = MiracalServiceLocator.Bootstrap.Resolve<GALRITIADevice>();

            return _mapper.Map<Device, GALRITIADevice>(device, galritiaDevice);
        }
    }
}
