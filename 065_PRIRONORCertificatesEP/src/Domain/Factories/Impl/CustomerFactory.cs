/*
 * Builds a CustomerModel from a device's customer record, taking each field from the pending
 * proposed change when that field has a value and otherwise from the current record. The fallback
 * works field by field, so a proposed change that sets only Name still keeps the current Name2,
 * address lines and city. Names become two lines and the address becomes five lines, and any of
 * these lines may hold null. A contact is attached only when the resolved contact name is
 * non-empty, with email and phone resolved the same way.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.EP.Domain.CustomerData;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.Factories.Impl
{
    public class CustomerFactory : ICustomerFactory
    {
        private readonly ITypeMapper _mapper;

        public CustomerFactory(ITypeMapper mapper)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public CustomerModel Create(Device armDevice)
        {
            // Only the device is checked for null. Its Customer is read directly in every step
            // below.
            if (armDevice == null)
            {
                throw new ArgumentNullException(nameof(armDevice));
            }

            var customerNameLines = new ReadOnlyCollection<string>(
                new[]
                {
                    armDevice.Customer.ProposedChange?.Name ?? armDevice.Customer.Name,
                    armDevice.Customer.ProposedChange?.Name2 ?? armDevice.Customer.Name2
                });

            var addressLines = new ReadOnlyCollection<string>(new[]
            {
                armDevice.Customer.ProposedChange?.Address ?? armDevice.Customer.Address1,
                armDevice.Customer.ProposedChange?.Address2 ?? armDevice.Customer.Address2,
                armDevice.Customer.ProposedChange?.Address3 ?? armDevice.Customer.Address3,
                armDevice.Customer.ProposedChange?.Address4 ?? armDevice.Customer.Address4,
                armDevice.Customer.ProposedChange?.Address5 ?? armDevice.Customer.Address5
            });

            // The customer id is stored as the string form of the device's CustomerId.
            var customerModel = new CustomerModel(armDevice.CustomerId.ToString(), customerNameLines,
                addressLines,
                armDevice.Customer.ProposedChange?.City ?? armDevice.Customer.City,
                armDevice.Customer.ProposedChange?.PostalCode ?? armDevice.Customer.PostalCode,
                armDevice.Customer.ProposedChange?.StateProvince ?? armDevice.Customer.StateProvince,
                armDevice.Customer.ProposedChange?.Country ?? armDevice.Customer.Country);

            var contact = armDevice.Customer.ProposedChange?.Contact ?? armDevice.Customer.Contact;

            // When both the proposed and the current contact are null or empty, CustomerContact is
            // left unset.
            if (!string.IsNullOrEmpty(contact))
            {
                customerModel.CustomerContact = new CustomerContactModel(
                    contact,
                    armDevice.Customer.ProposedChange?.Email ?? armDevice.Customer.Email,
                    armDevice.Customer.ProposedChange?.Phone ?? armDevice.Customer.Phone);
            }


            return customerModel;
        }
    }
}
