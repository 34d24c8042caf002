/*
 * Creates a CustomerModel from a Device taken from the ArmService namespace.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.EP.Domain.CustomerData;

namespace PRIRONOR.Certificates.EP.Domain.Factories
{
	public interface ICustomerFactory
	{
		CustomerModel Create(Device armDevice);
	}
}
