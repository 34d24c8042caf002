/*
 * Turns a device record into a customer model. Names and address lines are packed into read-only
 * lists, the remaining fields are copied across, and the contact name, email and phone go into a
 * nested contact model.
 */
using PRIRONOR.Certificates.AWICC.Domain.CustomerData;
using PRIRONOR.Certificates.Common.ArmService;
using System;
using System.Linq;

#nullable enable

namespace PRIRONOR.Certificates.AWICC.Domain.Factories
{
	public class CustomerFactory : ICustomerFactory
	{
		public CustomerModel Create(Device? armDevice)
		{
			if (armDevice == null)
			{
				throw new ArgumentNullException(nameof(armDevice));
			}

			var customer = armDevice.Customer;

			return new CustomerModel(
				customerId: customer.Id.ToString(),
				names: Array.AsReadOnly(ToArray(
					customer.Name,
					customer.Name2,
					customer.Name3,
					customer.Name4
				)),
				addresses: Array.AsReadOnly(ToArray(
					customer.Address1,
					customer.Address2,
					customer.Address3,
					customer.Address4,
					customer.Address5
				)),
				city: customer.City,
				postalCode: customer.PostalCode,
				stateProvince: customer.StateProvince,
				country: customer.Country)
			{
				CustomerContact =
					new CustomerContactModel(
						name: customer.Contact,
						email: customer.Email,
						phone: customer.Phone)
			};
		}

		private static string[] ToArray(params string[] args)
		{
			// Drops null entries but keeps empty strings, so later values shift forward: Name "A",
			// Name2 null and Name3 "B" give ["A", "B"]. List positions therefore need not match
			// the source field numbers.
			return args.Where(x => x is object).ToArray();
		}
	}
}
