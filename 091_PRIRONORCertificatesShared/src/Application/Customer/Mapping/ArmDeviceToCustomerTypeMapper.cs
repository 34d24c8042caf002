/*
 * Turns a Device from the ArmService namespace into a CustomerModel. Each field prefers the
 * customer's ProposedChange value when a proposed change exists and that field is non-null, and
 * otherwise uses the customer's own value. A null device, or a device without a customer, gives
 * default. Only the single-argument Map works.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Domain.CustomerData;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Mapping {
	public class ArmDeviceToCustomerTypeMapper : ITypeMapper<Device, CustomerModel> {
		public CustomerModel Map(Device source) {
			// The null-conditional covers both a null device and a device with no customer, so one
			// check handles both cases.
			var customer = source?.Customer;
			if (customer == null) {
				return default;
			}

			// Four fixed slots in order. The fallback is decided per slot, so a proposed Name of
			// "A" with a null proposed Name2 gives ["A", customer.Name2]. A slot is null when
			// neither source has a value.
			var names = new ReadOnlyCollection<string>(new[] {
				customer.ProposedChange?.Name ?? customer.Name,
				customer.ProposedChange?.Name2 ?? customer.Name2,
				customer.ProposedChange?.Name3 ?? customer.Name3,
				customer.ProposedChange?.Name4 ?? customer.Name4
			});

			// Five address slots. The proposed Address field corresponds to the customer's
			// Address1.
			var addresses = new ReadOnlyCollection<string>(new[] {
				customer.ProposedChange?.Address ?? customer.Address1,
				customer.ProposedChange?.Address2 ?? customer.Address2,
				customer.ProposedChange?.Address3 ?? customer.Address3,
				customer.ProposedChange?.Address4 ?? customer.Address4,
				customer.ProposedChange?.Address5 ?? customer.Address5,
			});

			var result = new CustomerModel(
				source.CustomerId.ToString(),
				names,
				addresses,
				customer.ProposedChange?.City ?? customer.City,
				customer.ProposedChange?.PostalCode ?? customer.PostalCode,
				customer.ProposedChange?.StateProvince ?? customer.StateProvince,
				customer.ProposedChange?.Country ?? customer.Country
			);

			var contact = customer.ProposedChange?.Contact ?? customer.Contact;

			// A contact is attached only when the resolved contact name is non-empty. An email or
			// phone without a name leaves CustomerContact unset.
			if (!string.IsNullOrEmpty(contact)) {
				result.CustomerContact = new CustomerContactModel(contact, customer.ProposedChange?.Email ?? customer.Email, customer.ProposedChange?.Phone ?? customer.Phone);
			}

			return result;
		}

		/// <summary>
		/// Filling an existing model is not supported, so this overload always throws
		/// NotSupportedException.
		/// </summary>
		public CustomerModel Map(Device source, CustomerModel initial) {
			throw new NotSupportedException();
		}
	}
}
