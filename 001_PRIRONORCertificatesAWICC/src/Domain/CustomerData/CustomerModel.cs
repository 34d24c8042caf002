/*
 * Customer record whose id, names, addresses and location fields are validated once and fixed at
 * construction. The contact can be replaced only until Lock is called. Setting CustomerContact
 * first checks the lock, then raises a cancellable changing event, then stores the value and
 * raises a changed event. Once Lock has set CanEdit to false, any assignment throws
 * DomainValidationException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.AWICC.Domain.CustomerData
{
    public class CustomerModel
    {
        private CustomerContactModel _customerContact;

        public CustomerModel(string customerId, IEnumerable<string> names, IEnumerable<string> addresses, string city,
            string postalCode, string stateProvince, string country)
        {
            // The customer id is the only field required to be non-empty; the address parts only
            // carry a 50-character cap.
            CustomerId = customerId.RequireArgument(nameof(customerId)).NotNullOrEmpty();
            // The names are copied into a new list. If the value is null, the null-conditional
            // leaves Names null.
            Names = names.RequireArgument(nameof(names)).GetValue()?.ToList().AsReadOnly();
            Addresses = addresses.RequireArgument(nameof(addresses)).GetValue()?.ToList().AsReadOnly();
            City = city.RequireArgument(nameof(city)).NotLongerThan(50);
            PostalCode = postalCode.RequireArgument(nameof(postalCode)).NotLongerThan(50);
            StateProvince = stateProvince.RequireArgument(nameof(stateProvince)).NotLongerThan(50);
            Country = country.RequireArgument(nameof(country)).NotLongerThan(50);
        }

        public string CustomerId { get; }
        public ReadOnlyCollection<string> Names { get; }
        public ReadOnlyCollection<string> Addresses { get; }
        public string City { get; }
        public string PostalCode { get; }
        public string StateProvince { get; }
        public string Country { get; }

        public CustomerContactModel CustomerContact
        {
            get => _customerContact;
            set
            {
                ValidateLocked();
                // The changing event args are built from the incoming value before the NotNull
                // check, so handlers run even for a null value.
                var changingEventArgs = value.CreateChangingEventArgs();
                CustomerContactChanging?.Invoke(this, changingEventArgs);
                // A handler that sets Cancel keeps the previous contact, and no changed event is
                // raised.
                if (changingEventArgs.Cancel) return;
                _customerContact = value.RequireArgument(nameof(CustomerContact)).NotNull();
                CustomerContactChanged?.Invoke(this, _customerContact.CreateChangedEventArgs());
            }
        }

        public event EventHandler<ValueChangingEventArgs<CustomerContactModel>> CustomerContactChanging;
        public event EventHandler<ValueChangedEventArgs<CustomerContactModel>> CustomerContactChanged;

        private void ValidateLocked()
        {
            // CanEdit starts as true, so edits are allowed until Lock is called.
            if (!CanEdit) throw new DomainValidationException("Cannot modify customer after it has been locked");
        }

        public void Lock()
        {
            // Locking is one-way: nothing in this class sets CanEdit back to true.
            CanEdit = false;
        }

        public bool CanEdit { get; private set; } = true;
    }
}
