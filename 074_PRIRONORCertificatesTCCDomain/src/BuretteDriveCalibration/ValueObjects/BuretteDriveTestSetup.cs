/*
 * Builds the burette drive test setup value object from a candidate. Validate first checks that
 * the four numeric fields are non-default and that micrometer settings are present. The micrometer
 * settings are then created, and the setup is filled in with a derived nominal value. A failure at
 * any step stops the chain and is returned as the validation state.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

using System.Collections.Generic;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects
{
	public sealed class BuretteDriveTestSetup: ValueObject
	{
		private BuretteDriveTestSetup(){}

		public decimal StrokeLength { get; init; }
		public decimal RelativeStroke { get; init; }
		public decimal NominalValue { get; init; }
		public decimal MaxSystematicError { get; init; }
		public decimal MaxRandomError { get; init; }
		public MicrometerSettings MicrometerSettings { get; init; }

		/// <summary>
		/// NominalValue is StrokeLength divided by RelativeStroke, for example 40 / 0.5 = 80. The
		/// NotDefault check on RelativeStroke in Validate runs first, so a zero divisor never
		/// reaches the division.
		/// </summary>
		internal static Result<BuretteDriveTestSetup, IValidationState> Create(BuretteDriveTestSetupCandidate candidate)
		{
			return Validate(candidate)
				.Bind(_ => MicrometerSettings.Create(candidate.MicrometerSettings))
				.Map(micrometerSettings => new BuretteDriveTestSetup()
				{
					RelativeStroke = candidate.RelativeStroke,
					StrokeLength = candidate.StrokeLength,
					NominalValue = candidate.StrokeLength / candidate.RelativeStroke,
					MicrometerSettings = micrometerSettings,
					MaxRandomError = candidate.MaxRandomError,
					MaxSystematicError = candidate.MaxSystematicError,
				});
		}

		/// <summary>
		/// The errors from every check go into one state, so a caller sees all missing fields at
		/// once.
		/// </summary>
		internal static Result<Unit, IValidationState> Validate(BuretteDriveTestSetupCandidate candidate)
		{
			candidate.ThrowIfNull(nameof(candidate));
			return ValidationStateBuilder.Pure()
				.AppendErrors(candidate.StrokeLength.AutoRequireArgument().NotDefault().Errors)
				.AppendErrors(candidate.RelativeStroke.AutoRequireArgument().NotDefault().Errors)
				.AppendErrors(candidate.MaxRandomError.AutoRequireArgument().NotDefault().Errors)
				.AppendErrors(candidate.MaxSystematicError.AutoRequireArgument().NotDefault().Errors)
				.AppendErrors(candidate.MicrometerSettings.AutoRequireArgument().NotNull().Errors);
		}

		/// <summary>
		/// MicrometerSettings is not part of equality, so two setups with different micrometers but
		/// the same stroke values compare equal.
		/// </summary>
		protected override IEnumerable<object> GetEqualityComponents()
		{
			yield return StrokeLength;
			yield return RelativeStroke;
			yield return NominalValue;
			//Omit error values because of floating point precission
		}
	}
}
