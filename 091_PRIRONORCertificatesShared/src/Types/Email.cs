/*
 * Email address value object. Create runs Validate on the raw string and builds an instance only
 * when that check yields no errors, so every Email has passed the same check. Equality, through
 * the ValueObject base, compares the stored string alone.
 */
using CSharpFunctionalExtensions;
using JetBrains.Annotations;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Types
{
    public class Email : ValueObject
    {
        public string Value { get; }


        private Email(string value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value;
        }


        /// <summary>
        /// Collects the argument check's errors onto an empty validation state. Success carries
        /// Unit, so callers that only need the verdict can skip building an Email.
        /// </summary>
        public static Result<Unit, IValidationState> Validate([NotNull] string email)
        {
            return ValidationStateBuilder
                .Pure()
                .AppendErrors(email.AutoRequireArgument().IsEmailAddress().Errors);
        }

        public static Result<Email, IValidationState> Create([NotNull] string email)
        {
            return Validate(email)
                .Map(() => new Email(email));
        }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Value;
        }
    }
}
