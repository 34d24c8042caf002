/*
 * Holds a customer's id, names and address fields, fixed at construction, plus a contact that can
 * be replaced until Lock is called. The constructor requires a non-empty id, copies names and
 * addresses into read-only lists, and caps city, postal code, state/province and country at 50
 * characters. Setting CustomerContact first checks the lock, then raises CustomerContactChanging
 * so a handler can cancel, then checks the value for null, stores it and raises
 * CustomerContactChanged.
 */
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.CustomerData;

public class CustomerModel : IEditable, ILockable
{
    private CustomerContactModel? _customerContact;
    public CustomerModel(string customerId,
        IEnumerable<string> names, IEnumerable<string> addresses,string? city
, string? postalCode, string? stateProvince, string? country)
    {
        CustomerId = customerId.RequireArgument()
                .NotNullOrEmpty();

        // ToList takes a snapshot, so later changes to the caller's sequence do not show through
        // Names or Addresses.
        Names = names.RequireArgument().Value.ToList().AsReadOnly();
            Addresses = addresses.RequireArgument().Value.ToList().AsReadOnly();
            City = city.RequireArgument()
                .NotLongerThan(50);
            PostalCode = postalCode.RequireArgument()
                .NotLongerThan(50);
            StateProvince = stateProvince.RequireArgument()
                .NotLongerThan(50);
            Country = country.RequireArgument()
                .NotLongerThan(50);
    }

    public string CustomerId { get; }
    public ReadOnlyCollection<string> Names { get;}
    public ReadOnlyCollection<string> Addresses { get; }
    public string? City { get; }
    public string? PostalCode { get; }
    public string? StateProvince { get; }
    public string? Country { get; }


    public CustomerContactModel? CustomerContact
    {
        get => _customerContact;
        set
        {
            ValidateLocked();
            var args = value.CreateChangingEventArgs();
            CustomerContactChanging?.Invoke(this,args);

            // A cancelled change returns before the null check, so cancelling a null assignment
            // raises no error and keeps the old contact.
            if (args.Cancel) return;

            _customerContact = value.RequireArgument(nameof(CustomerContact)).NotNull();

            CustomerContactChanged?.Invoke(this, _customerContact.CreateChangedEventArgs());
        }
    }

    public event EventHandler<ValueChangingEventArgs<CustomerContactModel>>? CustomerContactChanging; 
    public event EventHandler<ValueChangedEventArgs<CustomerContactModel>>? CustomerContactChanged;

    private void ValidateLocked()
    {
        if (!CanEdit)
            throw new DDD.Core.Domain.Exceptions.DomainValidationException("Cannot modify customer " +
                                                                          "after it has been locked");
    }
    public void Lock()
    {
        CanEdit = false;
    }

    /// <summary>
    /// Starts editable; Lock is one-way because nothing sets this back to true.
    /// </summary>
    public bool CanEdit { get; private set; } = true;
}
