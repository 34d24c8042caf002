/*
 * AutoMapper maps that build a CustomerModel from a Device and then map that model to a created
 * event, a contact-set event and a data response. The Device construction repeats
 * ArmDeviceToCustomerTypeMapper's per-field preference for ProposedChange values, so the two must
 * change together. It differs in one case: a device without a customer gives an empty model
 * carrying the device's customer id rather than default.
 */
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.CustomerData;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Mapping {
	public class CustomerMapProfile : Profile {
		public CustomerMapProfile() {
			CreateMap<Device, CustomerModel>()
				.ConstructUsing((src, ctx) => {
					// Where the type mapper gives null, a device without a customer yields an empty model.
					var customer = src.Customer;
					if(customer == null) {
						// The empty model has zero names and addresses, null city, postal code,
						// state and country, and no contact.
						return new CustomerModel(
							src.CustomerId.ToString(),
							new ReadOnlyCollection<string>(new string[0]),
							new ReadOnlyCollection<string>(new string[0]),
							null,
							null,
							null,
							null
						);
					}
					// The name slots stay positional and may hold null. Empty slots are dropped
					// only when the created event is mapped below.
					var names = new ReadOnlyCollection<string>(new[] {
						customer.ProposedChange?.Name ?? customer.Name,
						customer.ProposedChange?.Name2 ?? customer.Name2,
						customer.ProposedChange?.Name3 ?? customer.Name3,
						customer.ProposedChange?.Name4 ?? customer.Name4
					});

					// The proposed Address field feeds the first slot, which corresponds to the
					// customer's Address1.
					var addresses = new ReadOnlyCollection<string>(new[] {
						customer.ProposedChange?.Address ?? customer.Address1,
						customer.ProposedChange?.Address2 ?? customer.Address2,
						customer.ProposedChange?.Address3 ?? customer.Address3,
						customer.ProposedChange?.Address4 ?? customer.Address4,
						customer.ProposedChange?.Address5 ?? customer.Address5,
					});

					var result = new CustomerModel(
						src.CustomerId.ToString(),
						names,
						addresses,
						customer.ProposedChange?.City ?? customer.City,
						customer.ProposedChange?.PostalCode ?? customer.PostalCode,
						customer.ProposedChange?.StateProvince ?? customer.StateProvince,
						customer.ProposedChange?.Country ?? customer.Country
					);

					var contact = customer.ProposedChange?.Contact ?? customer.Contact;

					// As in the type mapper, email and phone are attached only when a non-empty
					// contact name resolves.
					if(!string.IsNullOrEmpty(contact)) {
						result.CustomerContact = new CustomerContactModel(contact, customer.ProposedChange?.Email ?? customer.Email, customer.ProposedChange?.Phone ?? customer.Phone);
					}

					return result;
				});

			// Id is taken from CustomerId. Names and Addresses skip null or empty slots, so names
			// ["A", null, "", null] become ["A"]. Other members map by matching names.
			CreateMap<CustomerModel, CustomerCreatedEvent>()
				.ForMember(t => t.Id, c => c.MapFrom(s => s.CustomerId))
				.ForMember(t => t.Names, c => c.MapFrom(s => s.Names.Where(x => !string.IsNullOrEmpty(x))))
				.ForMember(t => t.Addresses, c => c.MapFrom(s => s.Addresses.Where(x => !string.IsNullOrEmpty(x))));

			// Members map by name convention only.
			CreateMap<CustomerContactModel, CustomerContactSetEvent>();

			// Members map by name convention, so the response keeps positional slots, empty ones
			// included.
			CreateMap<CustomerModel, CustomerDataResponse>();
		}
	}
}
