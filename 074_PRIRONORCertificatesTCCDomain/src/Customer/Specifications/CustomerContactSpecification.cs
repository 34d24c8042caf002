/*
 * Checks a customer contact candidate against per-field rules and combines the errors from all
 * four fields into one result, so a failing field does not hide problems in the others.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using System;
using static CSharpFunctionalExtensions.ResultExtensions;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.ValidationExtensions;


namespace PRIRONOR.Certificates.TCC.Domain.Customer.Specifications
{
    public class CustomerContactSpecification : ISpecification<CustomerContactCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(CustomerContactCandidate candidate) 
        {
            // A null candidate is thrown as an exception, not reported as a validation failure.
            if (candidate ==  null) { 
                throw new  ArgumentNullException(nameof(candidate));
            }

            // The length limits are 25 for name, 50 for email, 30 for phone and 20 for service
            // order number. The Must rule accepts an empty email or one that passes
            // Email.Validate.
            return Pure()
                .AppendErrors(candidate.Name.AutoRequireArgument().NotLongerThan(25, "ContactNameToLong").Errors)
                .AppendErrors(candidate.Email.AutoRequireArgument().NotLongerThan(50, "EmailToLong")
                .Must(e => string.IsNullOrEmpty(e) || Email.Validate(e).IsSuccess, null, "EmailInvalid").Errors)
                .AppendErrors(candidate.Phone.AutoRequireArgument().NotLongerThan(30, "PhoneInvalid").Errors)
                .AppendErrors(candidate.ServiceOrderNo.AutoRequireArgument().NotLongerThan(20, "OrderNumberInvalid").Errors);
                
        }
    }
}
