/*
 * Serializable copy of a customer's contact name, email and phone, made from a BarcodeCustomer by
 * the static factory.
 */
using System;

namespace NorreRo.Barcode.Model.Specification
{
	[Serializable]
	public class CustomerSpecificationData 
	{
		/// <summary>
		/// Maps Contact to ContactName and PhoneNumber to Phone; a null customer throws.
		/// </summary>
		public static CustomerSpecificationData CreateCustomerSpecificationData(BarcodeCustomer customer)
		{
			return new CustomerSpecificationData(customer.Contact, customer.Email, customer.PhoneNumber);
		}

	    private CustomerSpecificationData()
	    {
	        
	    }

        private CustomerSpecificationData(string contactName, string email, string phone)
		{
			ContactName = contactName;
			Email = email;
			Phone = phone;
		}

		public string ContactName
		{
			get;
			set;
		}
		public string Email
		{
			get;
			set;
		}

		public string Phone
		{
			get;
			set;
		}
	}
}
