/*
 * Builds a PSCRCustomer for a device by resolving a new instance from
 * MiracalServiceLocator.Bootstrap and mapping the device's Customer onto it with the injected
 * ITypeMapper.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;

namespace NorreRo.PSCR.Factories.Implementations
{
	public class PSCRCustomerFactory : IPSCRCustomerFactory
	{
		private readonly ITypeMapper _mapper;

		public PSCRCustomerFactory(ITypeMapper mapper)
		{
			_mapper = mapper;
		}

		public PSCRCustomer CreateCustomer(Device device)
		{
			var customer = MiracalServiceLocator.Bootstrap.Resolve<PSCRCustomer>();

			// The device must be non-null, since its Customer is read directly; whatever the
			// mapper returns is passed back unchanged.
			return _mapper.Map<Customer, PSCRCustomer>(device.Customer, customer);
		}
	}
}
