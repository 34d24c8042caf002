/*
 * Value object wrapping a certificate id string, equal by Value and ordered ordinally. Create runs
 * the optional ICertificateIdValidator and builds the id only on success. With no validator, any
 * string, including null, is accepted.
 */
using System.Collections.Generic;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.Shared.Types
{
	public class CertificateId: ValueObject, System.IComparable<CertificateId>
	{
		public string Value { get; }

		protected CertificateId(string id)
		{
			Value = id;
		}

		public override string ToString()
		{
			return Value;
		}

		public static Result<CertificateId, IValidationState> Create(string id, ICertificateIdValidator validator)
		{
			return Validate(id, validator).Map(() => new CertificateId(id));
		}

		public static Result<Unit, IValidationState> Validate(string id, ICertificateIdValidator validator)
		{
			// Blocks on the asynchronous validator, so the calling thread waits and exceptions
			// surface unwrapped.
			return validator == null ? ValidationStateBuilder.Pure() : validator.Validate(id, CancellationToken.None).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Any id sorts after null.
		/// </summary>
		public int CompareTo(CertificateId other) => other is null ? 1 : string.CompareOrdinal(Value, other.Value);

		protected override IEnumerable<object> GetEqualityComponents()
		{
			yield return Value;
		}
	}
}
