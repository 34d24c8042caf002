/*
 * Builds a PCCCustomer for a device by resolving a new instance from the service locator and
 * having the type mapper copy the device's Customer onto that instance.
 */
using NorreRo.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.Factories.Implementations
{
    public class PCCCustomerFactory : IPCCCustomerFactory
    {
        private readonly ITypeMapper _mapper;

        public PCCCustomerFactory(ITypeMapper mapper)
        {
            _mapper = mapper;
        }

        public PCCCustomer CreateCustomer(Device device)
        {
            var pccCustomer = MiracalServiceLocator.Bootstrap.Resolve<PCCCustomer>();
            // The mapper is given the resolved object as its target, and its return value is what
            // the caller receives.
            return _mapper.Map<Customer, PCCCustomer>(device.Customer, pccCustomer);
        }
    }
}
