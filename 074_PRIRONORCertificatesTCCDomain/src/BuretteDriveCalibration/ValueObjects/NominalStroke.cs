/*
 * Defines the three supported nominal strokes, each with its value and the dispense volumes
 * allowed for it. Because the constructor and factory are private, these three are the only
 * instances. Equality uses Value alone, so AvailableDispenses never affects comparison. Value also
 * serves as the key into the uncertainty factor tables.
 */
using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects
{
	public sealed class NominalStroke : ValueObject
	{
		private NominalStroke()
		{ }

		public decimal Value { get; init; }
		public IReadOnlyCollection<decimal> AvailableDispenses { get; init; }

		private static Result<NominalStroke, IValidationState> Create(decimal value, IReadOnlyCollection<decimal> availableDispenses)
		{
			availableDispenses.ThrowIfNull(nameof(availableDispenses));
			return new NominalStroke()
			{
				Value = value,
				AvailableDispenses = availableDispenses,
			};
		}

		protected override IEnumerable<object> GetEqualityComponents()
		{
			yield return Value;
		}

		/// <summary>
		/// Reading .Value on the result does not throw, because Create returns success whenever it
		/// returns at all.
		/// </summary>
		public static readonly NominalStroke For10 = Create(value: 0.1M, availableDispenses: new[] { 0.1M, 0.2M, 0.3M, 0.4M, 0.5M, 0.6M, 0.7M, 0.8M, 0.9M, 1M }).Value;
		public static readonly NominalStroke For50 = Create(value: 0.5M, availableDispenses: new[] { 0.5M, 1M }).Value;
		public static readonly NominalStroke For100 = Create(value: 1M, availableDispenses: new[] { 1M }).Value;
	}
}
