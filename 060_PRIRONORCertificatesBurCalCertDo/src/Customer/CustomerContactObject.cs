/*
 * Validates customer contact input and wraps it in an immutable value object. Create first runs
 * Validate, which checks each field's length and the email format, then turns a non-empty email
 * into an Email and calls the private constructor. CustomerContactSpecification reuses Validate
 * alone. Name, Phone and ServiceOrderNo are stored as given.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using static NorreRo.Common.Domain.Titrators.Extensions.ThrowExtensions;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Customer;

public class CustomerContactObject : ValueObject
{
    private CustomerContactObject(string name = null, Email email = null, string phone = null, string serviceOrderNo = null)
    {
        Name = name;
        Email = email;
        Phone = phone;
        ServiceOrderNo = serviceOrderNo;
    }

    public string Name { get; }
    public Email Email { get; }
    public string Phone { get; }
    public string ServiceOrderNo { get; }

    // The method builds the domain entity from the candidate and returns it within the result
    internal static Result<CustomerContactObject, IValidationState> Create(CustomerContactCandidate candidate)
    {
        // Bind and Map run only after validation succeeds; an empty or null email becomes a
        // successful null Email instead of going through Email.Create.
        return Validate(candidate)
            .Bind(_ => string.IsNullOrEmpty(candidate.Email)
                ? ValidationStateBuilder.Pure<Email>(default)
                : Email.Create(candidate.Email))
            .Map(mail => new CustomerContactObject(candidate.Name, mail, candidate.Phone, candidate.ServiceOrderNo));
    }

    // This method valides candidate without building of entity
    internal static Result<Unit, IValidationState> Validate(CustomerContactCandidate candidate)
    {
        candidate.ThrowIfNull(nameof(candidate));

        // Each field's errors are appended to one state. Limits: name 25, email 50, phone 30,
        // order number 20 characters, so a 26-character name adds ContactNameToLong.
        return ValidationStateBuilder.Pure()
            .AppendErrors(candidate.Name.AutoRequireArgument().NotLongerThan(25, "ContactNameToLong").Errors)
            .AppendErrors(candidate.Email
                .AutoRequireArgument()
                .NotLongerThan(50, "EmailToLong")
                .Must(e => string.IsNullOrEmpty(e) || Email.Validate(e).IsSuccess, null, "EmailInvalid").Errors)
            .AppendErrors(candidate.Phone.AutoRequireArgument().NotLongerThan(30, "PhoneInvalid").Errors)
            .AppendErrors(candidate.ServiceOrderNo.AutoRequireArgument().NotLongerThan(20, "OrderNumberInvalid").Errors);
    }

    /// <summary>
    /// ServiceOrderNo is left out, so contacts that differ only in order number compare equal.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return Name;
        yield return Email;
        yield return Phone;
    }
}
