/*
 * Holds a customer's identity and address data, validated once in the constructor, plus a contact
 * that can be replaced until Lock is called. Each replacement first raises
 * CustomerContactChanging, whose handlers can cancel it through the event args. It then stores the
 * value and raises CustomerContactChanged. After Lock, any attempt to set the contact throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.EP.Domain.CustomerData;
/// <summary> Object that represents a customer </summary>
public class CustomerModel : IEditable, ILockable
{
    private CustomerContactModel? _customerContact;

    public CustomerModel(
        string customerId,
        IEnumerable<string> names,
        IEnumerable<string> addresses,
        string city,
        string postalCode,
        string stateProvince,
        string country)
    {
        this.CustomerId = customerId.RequireArgument().NotNullOrEmpty();
        // Names and Addresses are copied into new read-only lists, so later changes to the
        // caller's sequences do not affect this model.
        this.Names = names.RequireArgument()?.Value.ToList().AsReadOnly();
        this.Addresses = addresses.RequireArgument()?.Value.ToList().AsReadOnly();
        this.City = city.RequireArgument().NotLongerThan(50);
        this.PostalCode = postalCode.RequireArgument().NotLongerThan(50);
        this.StateProvince = stateProvince.RequireArgument().NotLongerThan(50);
        this.Country = country.RequireArgument().NotLongerThan(50);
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
        // Returns null until a contact has been set, since the constructor never assigns one.
        get => _customerContact;
        set
        {
            // The lock check runs before the Changing event, so a locked customer throws even when
            // a handler would have cancelled.
            ValidateLocked();
            var eventArgs = value.CreateChangingEventArgs();
            CustomerContactChanging?.Invoke(this, eventArgs);
            if (!eventArgs.Cancel)
            {
                // The null requirement applies only after handlers have seen the value and not
                // cancelled; a cancelled change leaves the old contact and raises no Changed
                // event.
                _customerContact = value.RequireArgument(nameof(CustomerContact)).NotNull();
                this.CustomerContactChanged?.Invoke(this, _customerContact.CreateChangedEventArgs());
            }
        }
    }
    public event EventHandler<ValueChangingEventArgs<CustomerContactModel>>? CustomerContactChanging;
    public event EventHandler<ValueChangedEventArgs<CustomerContactModel>>? CustomerContactChanged;
    private void ValidateLocked()
    {
        if (!CanEdit) { throw new DomainValidationException("Cannot modify customer after it has been locked"); }
    }

    /// <summary>
    /// Locking cannot be undone: nothing sets CanEdit back to true.
    /// </summary>
    public void Lock() => CanEdit = false;
    public bool CanEdit { get; private set; } = true;
}
