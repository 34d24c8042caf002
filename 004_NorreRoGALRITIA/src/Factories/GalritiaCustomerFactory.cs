/*
 * Builds a GALRITIACustomer for a device: it takes a fresh instance from the service locator, then
 * the injected type mapper fills it from the device's Customer and then from the device itself.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.GALRITIA.Factories;
using PRIRONOR.Certificates.GALRITIA.Models;
using PRIRONOR.TypeMapping;
using NorreRo.Core;

namespace NorreRo.GALRITIA.Factories
{
    public class GALRITIACustomerFactory : IPHIRCustomerFactory
    {
        private readonly ITypeMapper _mapper;

        public GALRITIACustomerFactory(ITypeMapper mapper)
        {
            _mapper = mapper;
        }

        public GALRITIACustomer CreateCustomer(Device device)
        {
            GALRITIACustomer customer = MiracalServiceLocator.Bootstrap.Resolve<GALRITIACustomer>();

            // Customer fields go in first. The device mapping below targets the same object, and
            // its return value is what the caller receives.
            _mapper.Map<Customer, GALRITIACustomer>(device.Customer, customer);
            return _mapper.Map<Device, GALRITIACustomer>(device, customer);
        }
    }
}
