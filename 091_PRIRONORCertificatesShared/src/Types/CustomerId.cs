/*
 * Value object for a customer id string. Create succeeds only for a non-null, non-empty string and
 * otherwise returns the validation errors. Equality and ordinal ordering use Value, and null sorts
 * before any id.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Types
{
	public class CustomerId: ValueObject, System.IComparable<CustomerId>
	{
		public string Value { get; }

		private CustomerId(string id)
		{
			Value = id;
		}

		public override string ToString()
		{
			return Value;
		}

		public static Result<CustomerId, IValidationState> Create(string customerId)
		{
			return Validate(customerId).Map(() => new CustomerId(customerId));
		}

		public static Result<Unit, IValidationState> Validate(string customerId)
		{
			return ValidationStateBuilder.Pure().AppendErrors(customerId.AutoRequireArgument().NotNullOrEmpty().Errors);
		}

		public int CompareTo(CustomerId other) => other is null ? 1 : string.CompareOrdinal(Value, other.Value);

		protected override IEnumerable<object> GetEqualityComponents()
		{
			yield return Value;
		}
	}
}
