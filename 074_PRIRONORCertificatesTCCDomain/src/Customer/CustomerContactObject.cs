/*
 * Builds an immutable customer contact value from a candidate. The candidate is first checked by
 * the specification factory, then its email string is turned into an Email, and the value is
 * constructed only if both steps succeed. Equality compares all four fields, so two contacts with
 * the same values are equal.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;
using static CSharpFunctionalExtensions.ResultExtensions;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using static PRIRONOR.Certificates.DDD.Core.Domain.SpecificationExtensions;

namespace PRIRONOR.Certificates.TCC.Domain.Customer
{
    public sealed class CustomerContactObject : CSharpFunctionalExtensions.ValueObject
    {
        /// <summary>
        /// Private, so instances can only be made through Create, which validates first.
        /// </summary>
        CustomerContactObject(string name, Email email, string phone, string serviceOrderNo)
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

        /// <summary>
        /// A failed specification check or a failed Email.Create short-circuits the chain and
        /// returns its validation state unchanged. A null or empty email succeeds with a null
        /// Email, so a contact without an email is still valid.
        /// </summary>
        internal static Result<CustomerContactObject, IValidationState> Create(
            CustomerContactCandidate candidate,
            ISpecificationFactory specificationFactory) =>
            specificationFactory.IsSatisfiedBy(candidate)
                .Bind(_ => string.IsNullOrEmpty(candidate.Email)
                            ? Pure<Email>(null)
                            : Email.Create(candidate.Email))
                .Map(mail => new CustomerContactObject(candidate.Name, mail, candidate.Phone, candidate.ServiceOrderNo));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Name;
            yield return Email;
            yield return Phone;
            yield return ServiceOrderNo;
        }
    }
}
