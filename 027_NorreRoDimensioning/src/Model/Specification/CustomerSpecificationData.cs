/*
 * Copies a dimensioning customer's contact name, email and phone into a serializable record,
 * filled through the static factory because both constructors are private.
 */
using System;

namespace NorreRo.Dimensioning.Model.Specification
{
	[Serializable]
	public class CustomerSpecificationData
	{
		public string ContactName { get; set; }

		public string Email { get; set; }

		public string Phone { get; set; }

		private CustomerSpecificationData()
		{
		}

		private CustomerSpecificationData(string contactName, string email, string phone)
		{
			ContactName = contactName;
			Email = email;
			Phone = phone;
		}

		public static CustomerSpecificationData CreateCustomerSpecificationData(DimensioningCustomer customer)
		{
			// The source's Contact and PhoneNumber map to ContactName and Phone.
			return new CustomerSpecificationData(customer.Contact, customer.Email, customer.PhoneNumber);
		}
	}
}
