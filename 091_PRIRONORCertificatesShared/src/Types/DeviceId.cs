/*
 * Value object for a device id that must be positive; Create returns validation errors for zero or
 * negative numbers. Equality and ordering follow the integer, null sorts before any id, and
 * ToString gives the number as text.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Types
{
	public class DeviceId: ValueObject, System.IComparable<DeviceId>
	{
		public int Value { get; }

		private DeviceId(int id)
		{
			Value = id;
		}

		public override string ToString()
		{
			return $"{Value}";
		}

		public static Result<DeviceId, IValidationState> Create(int deviceId)
		{
			return Validate(deviceId).Map(() => new DeviceId(deviceId));
		}

		public static Result<Unit, IValidationState> Validate(int deviceId)
		{
			return ValidationStateBuilder.Pure().AppendErrors(deviceId.AutoRequireArgument().GreaterThan(0).Errors);
		}

		public int CompareTo(DeviceId other) => other is null ? 1 : Value.CompareTo(other.Value);

		protected override IEnumerable<object> GetEqualityComponents()
		{
			yield return Value;
		}
	}
}
