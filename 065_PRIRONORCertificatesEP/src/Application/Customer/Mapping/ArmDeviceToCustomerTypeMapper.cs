/*
 * Converts a device record from the ARM service into a CustomerModel. Each customer field is taken
 * from the customer's proposed change when that change exists and its field is not null; otherwise
 * the customer's current value is used. A contact is attached only when this gives a non-empty
 * contact name. The device's CustomerId, not a customer field, becomes the model id.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.EP.Domain.CustomerData;
using PRIRONOR.TypeMapping;
using System.Collections.ObjectModel;
using PRIRONOR.ValueMap;
using System;

namespace PRIRONOR.Certificates.EP.Application.Customer.Mapping {
    public class ArmDeviceToCustomerTypeMapper : ITypeMapper<PRIRONOR.Certificates.Common.ArmService.Device, CustomerModel> {
        public CustomerModel Map(PRIRONOR.Certificates.Common.ArmService.Device source) {
            // A null device, or a device without a customer, yields null rather than an empty
            // model, so callers must check for null.
            if(source?.Customer == null) {
                return null;
            }

            // The fallback works one field at a time. With ProposedChange.Name "A",
            // ProposedChange.Name2 null and current Name2 "B", the names are "A" and "B". Nulls
            // stay in the list, so it always holds four entries.
            var customerNames = new ReadOnlyCollection<string>(new[] {
                source.Customer.ProposedChange?.Name ?? source.Customer.Name,
                source.Customer.ProposedChange?.Name2 ?? source.Customer.Name2,
                source.Customer.ProposedChange?.Name3 ?? source.Customer.Name3,
                source.Customer.ProposedChange?.Name4 ?? source.Customer.Name4
            });

            // Always five slots. The proposed change's Address pairs with the current Address1,
            // and the numbered ones pair by number.
            var customerAddresses = new ReadOnlyCollection<string>(new [] {
               source.Customer.ProposedChange?.Address ?? source.Customer.Address1,
               source.Customer.ProposedChange?.Address2 ?? source.Customer.Address2,
               source.Customer.ProposedChange?.Address3 ?? source.Customer.Address3,
               source.Customer.ProposedChange?.Address4 ?? source.Customer.Address4,
               source.Customer.ProposedChange?.Address5 ?? source.Customer.Address5
            });

            var customerModel = new CustomerModel(source.CustomerId.ToString(),
                    customerNames,
                    customerAddresses,
                    source.Customer.ProposedChange?.City ?? source.Customer.City,
                    source.Customer.ProposedChange?.PostalCode ?? source.Customer.PostalCode,
                    source.Customer.ProposedChange?.StateProvince ?? source.Customer.StateProvince,
                    source.Customer.ProposedChange?.Country ?? source.Customer.Country);

            var name = source.Customer.ProposedChange?.Contact ?? source.Customer.Contact;

            // A null or empty name sets no CustomerContact, even if an email or phone is present.
            if(!string.IsNullOrEmpty(name)) {

                customerModel.CustomerContact = new CustomerContactModel(name,
                    source.Customer.ProposedChange?.Email ?? source.Customer.Email,
                    source.Customer.ProposedChange?.Phone ?? source.Customer.Phone);

            }

            return customerModel;
        }

        public CustomerModel Map(PRIRONOR.Certificates.Common.ArmService.Device source, CustomerModel initial) {
            throw new NotImplementedException();
        }
    }
}
