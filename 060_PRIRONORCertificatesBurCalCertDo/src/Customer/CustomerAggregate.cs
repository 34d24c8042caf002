/*
 * Builds a customer aggregate from a candidate only after validation passes, and later lets a
 * contact be attached. Create runs Validate first, then parses the id, then passes the candidate's
 * names, addresses and location fields to the protected constructor. The first failure in that
 * chain is returned in place of an aggregate. The constructor does not set CustomerContact, which
 * changes only when SetCustomerContact succeeds.
 */
using System.Linq;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.ObjectModel;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Customer;

public class CustomerAggregate : BurCalCertAggregateRoot<CustomerId>
{
    protected CustomerAggregate(CustomerId customerId, IEnumerable<string> names, IEnumerable<string> addresses, string city, string postalCode, string stateProvince, string country)
    {
        this.Id = customerId.ThrowIfNull(nameof(customerId));
        // ToList copies the names into a new list before wrapping, so later changes to the
        // caller's sequence do not show through this read-only collection; addresses are handled
        // the same way.
        Names = names.ThrowIfNull(nameof(names)).ToList().AsReadOnly();
        Addresses = addresses.ThrowIfNull(nameof(addresses)).ToList().AsReadOnly();
        // The device registry gives no city, postal code, state or country for a customer without one (null).
        City = city;
        PostalCode = postalCode;
        StateProvince = stateProvince;
        Country = country;
   }

    public ReadOnlyCollection<string> Names { get; }
    public ReadOnlyCollection<string> Addresses { get; }
    public string? City { get; }
    public string? PostalCode { get; }
    public string? StateProvince { get; }
    public string? Country { get; }
    public CustomerContactObject CustomerContact { get; private set; }

    /// <summary>
    /// The id is checked inside Validate and then parsed again by CustomerId.Create. Bind runs that
    /// parse only when every check passed, and Map builds the aggregate only when the parse
    /// succeeds.
    /// </summary>
    public static Result<CustomerAggregate, IValidationState> Create(CustomerCandidate candidate)
               => Validate(candidate)
               .Bind(_ => CustomerId.Create(candidate.CustomerId))
               .Map(id => new CustomerAggregate(id, candidate.Names, candidate.Addresses, candidate.City, candidate.PostalCode, candidate.StateProvince, candidate.Country));
    /// <summary>
    /// Tap assigns only on success, so an invalid contact candidate leaves any earlier contact in
    /// place. AsUnit drops the value, so callers see only success or the validation state.
    /// </summary>
    public Result<Unit, IValidationState> SetCustomerContact(CustomerContactCandidate candidate)
        => CustomerContactObject.Create(candidate)
            .Tap(contact => CustomerContact = contact)
            .AsUnit();

    /// <summary>
    /// Each check appends its errors rather than stopping, so one call reports all failures: 1 to 4
    /// names, 1 to 5 addresses, and city, postal code, state and country (each may be missing) at
    /// most 50 characters.
    /// </summary>
    internal static Result<Unit, IValidationState> Validate(CustomerCandidate candidate)
    {
        candidate.ThrowIfNull(nameof(candidate));

        // For example, a candidate with 5 names and a 60-character city yields one state holding
        // both the name-count error and the city-length error.
        return ValidationStateBuilder.Pure()
            .AppendErrors(CustomerId.Validate(candidate.CustomerId))
            .AppendErrors(candidate.Names.AutoRequireArgument().MustHaveElementsInRange<ReadOnlyCollection<string>, string>(1, 4).Errors)
            .AppendErrors(candidate.Addresses.AutoRequireArgument().MustHaveElementsInRange<ReadOnlyCollection<string>, string>(1, 5).Errors)
            .AppendErrors(candidate.City.AutoRequireArgument().NotLongerThan(50).Errors)
            .AppendErrors(candidate.PostalCode.AutoRequireArgument().NotLongerThan(50).Errors)
            .AppendErrors(candidate.StateProvince.AutoRequireArgument().NotLongerThan(50).Errors)
            .AppendErrors(candidate.Country.AutoRequireArgument().NotLongerThan(50).Errors);
    }
}
