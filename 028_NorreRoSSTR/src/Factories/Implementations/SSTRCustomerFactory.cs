/*
 * Builds SSTR customer models from a device: a fresh SSTRCustomer is resolved from the service
 * locator and the device's customer data is mapped onto it by the injected type mapper.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using Castle.Core.Logging;
using NorreRo.Core;
using PRIRONOR.TypeMapping;

namespace NorreRo.SSTR.Factories.Implementations
{
    public class SSTRCustomerFactory : ISSTRCustomerFactory
    {
        private readonly ITypeMapper _mapper;
        #region Constructor

        public SSTRCustomerFactory(ITypeMapper mapper)
        {
            _mapper = mapper;
        }

        #endregion

        public SSTRCustomer CreateCustomer(Device device)
        {
            // SSTRCustomer is registered as transient in the installer, so each call maps into its
            // own new instance.
            var customer = MiracalServiceLocator.Bootstrap.Resolve<SSTRCustomer>();
            return _mapper.Map(device.Customer, customer);
        }
    }
}
