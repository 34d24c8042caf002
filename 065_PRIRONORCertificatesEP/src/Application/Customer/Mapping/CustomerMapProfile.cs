/*
 * Configures AutoMapper for customer data. It builds a CustomerModel from an ARM device, and it
 * copies CustomerModel and CustomerContactModel into the customer-created and contact-set events
 * and into the customer data response. The device map uses ConstructUsing, so the lambda alone
 * builds the model. The created-event map drops null and empty names and addresses.
 */
using AutoMapper;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.EP.Domain.CustomerData;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;

namespace PRIRONOR.Certificates.EP.Application.Customer.Mapping {
    public class CustomerMapProfile : Profile {
        public CustomerMapProfile() {

            // Same field-by-field fallback as ArmDeviceToCustomerTypeMapper; a change to one
            // should be made in the other too. Where that mapper gives null for a device without
            // a customer, this map gives an empty model.
            CreateMap<PRIRONOR.Certificates.Common.ArmService.Device, CustomerModel>().ConstructUsing((src, ctx) => {
                // The empty model keeps the device's CustomerId, has empty name and address lists,
                // null city, postal code, state and country, and no contact.
                if(src.Customer == null) {
                    return new CustomerModel(src.CustomerId.ToString(), new ReadOnlyCollection<string>(new string[0]), new ReadOnlyCollection<string>(new string[0]), null, null, null, null);
                }

                // When a customer exists, the lists have fixed lengths, four names and five
                // addresses, and may hold nulls. The created-event map below filters those nulls
                // out.
                var customerNames = new ReadOnlyCollection<string>(new[] {
                    src.Customer.ProposedChange?.Name ?? src.Customer.Name,
                    src.Customer.ProposedChange?.Name2 ?? src.Customer.Name2,
                    src.Customer.ProposedChange?.Name3 ?? src.Customer.Name3,
                    src.Customer.ProposedChange?.Name4 ?? src.Customer.Name4
                });

                var customerAddresses = new ReadOnlyCollection<string>(new[] {
                    src.Customer.ProposedChange?.Address ?? src.Customer.Address1,
                    src.Customer.ProposedChange?.Address2 ?? src.Customer.Address2,
                    src.Customer.ProposedChange?.Address3 ?? src.Customer.Address3,
                    src.Customer.ProposedChange?.Address4 ?? src.Customer.Address4,
                    src.Customer.ProposedChange?.Address5 ?? src.Customer.Address5
                });

                var customerModel = new CustomerModel(src.CustomerId.ToString(),
                    customerNames,
                    customerAddresses,
                    src.Customer.ProposedChange?.City ?? src.Customer.City,
                    src.Customer.ProposedChange?.PostalCode ?? src.Customer.PostalCode,
                    src.Customer.ProposedChange?.StateProvince ?? src.Customer.StateProvince,
                    src.Customer.ProposedChange?.Country ?? src.Customer.Country);

                // The contact name follows the same rule: the proposed value is used if not null,
                // else the current one.
                var name = src.Customer.ProposedChange?.Contact ?? src.Customer.Contact;

                // An empty or null name leaves CustomerContact unset, whatever the email and phone
                // hold.
                if(!string.IsNullOrEmpty(name)) {
                    customerModel.CustomerContact = new CustomerContactModel(name,
                        src.Customer.ProposedChange?.Email ?? src.Customer.Email,
                        src.Customer.ProposedChange?.Phone ?? src.Customer.Phone);
                }

                return customerModel;
            });

            // Id comes from CustomerId. Example: Names "A", null, "", "B" reach the event as "A",
            // "B", and addresses are filtered the same way.
            CreateMap<CustomerModel, CustomerCreatedEvent>()
                .ForMember(t => t.Id, c => c.MapFrom(s => s.CustomerId))
                .ForMember(t => t.Names, c => c.MapFrom(s => s.Names.Where(x => !string.IsNullOrEmpty(x))))
                .ForMember(t => t.Addresses, c => c.MapFrom(s => s.Addresses.Where(x => !string.IsNullOrEmpty(x))));
            
            // No members are configured, so these two maps rely on AutoMapper matching members
            // that share a name.
            CreateMap<CustomerContactModel, CustomerContactSetEvent>();
            CreateMap<CustomerModel, CustomerDataResponse>();
        }
    }
}
