using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The customer's contact for the certificate; an e-mail, when given, must be an address.
    /// </summary>
    public sealed class CustomerContact : ValueObject
    {
        private CustomerContact() { }

        private CustomerContact(string name, string phone, Email email, string serviceOrderNo)
        {
            Name = name;
            Phone = phone;
            Email = email;
            ServiceOrderNo = serviceOrderNo;
        }

        public string Name { get; private set; }
        public string Phone { get; private set; }
        public Email Email { get; private set; }
        public string ServiceOrderNo { get; private set; }

        public static Result<Unit, IValidationState> Validate(CustomerContactCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            return string.IsNullOrEmpty(candidate.Email) ? ValidationStateBuilder.Pure() : Email.Validate(candidate.Email);
        }

        public static Result<CustomerContact, IValidationState> Create(CustomerContactCandidate candidate) =>
            Validate(candidate).Map(() => new CustomerContact(candidate.Name, candidate.Phone,
                string.IsNullOrEmpty(candidate.Email) ? null : Email.Create(candidate.Email).Value, candidate.ServiceOrderNo));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Name;
            yield return Phone;
            yield return Email?.Value;
            yield return ServiceOrderNo;
        }
    }
}
