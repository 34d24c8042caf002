using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Customer
{
    /// <summary>
    /// The customer's contact person for this certificate.
    /// </summary>
    public sealed class CustomerContactObject : ValueObject
    {
        private CustomerContactObject(string name, Email email, string phone, string serviceOrderNo)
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

        internal static Result<CustomerContactObject, IValidationState> Create(CustomerContactCandidate candidate, ISpecificationFactory specificationFactory)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return specificationFactory.IsSatisfiedBy(candidate)
                .Bind(_ => string.IsNullOrEmpty(candidate.Email) ? ValidationStateBuilder.Pure<Email>(null) : Email.Create(candidate.Email))
                .Map(email => new CustomerContactObject(candidate.Name, email, candidate.Phone, candidate.ServiceOrderNo));
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Name;
            yield return Email;
            yield return Phone;
            yield return ServiceOrderNo;
        }
    }
}
