/*
 * Reduces one set of measurements to a rounded mean and a rounded random error, the latter taken
 * from the standard deviation. Create throws on null arguments and fails with
 * NotEnoughDataToCalculateCalibration when the measurements are partial. Otherwise it maps the raw
 * original values into both numbers. The mean is rounded with the measurements' context
 * configuration, and the random error only through the rounding service.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Extensions;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Roundings;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.Extensions;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects.Calculations;

public sealed class DSensMeasurementsCalculations : ValueObject
{
	private DSensMeasurementsCalculations() {}

	public required Numeric Mean { get; init; }

	public required Numeric RandomError { get; init; }

	internal static Result<DSensMeasurementsCalculations, IValidationState> Create(
		DSensMeasurements dSensMeasurements,
		IDSensRoundingService roundingService)
	{
		dSensMeasurements.ThrowIfNull();
		roundingService.ThrowIfNull();

		return ValidationStateBuilder
			.Pure()
			.Ensure(
				!dSensMeasurements.IsPartial,
				DSensCalibrationErrors.NotEnoughDataToCalculateCalibration())
			.Map(_ =>
				{
					// A lazy query that is enumerated twice, once for the average and once for the
					// standard deviation; Average throws on an empty sequence.
					var measurements = dSensMeasurements.Measurements.Select(m => m.Value.Value.OriginalValue);
					var uPolMean = CalculateUPolMean(measurements, dSensMeasurements.Context, roundingService);
					var uPolRandomError = CalculateUPolRandomError(measurements, roundingService);

					return new DSensMeasurementsCalculations
					{
						Mean = uPolMean,
						RandomError = uPolRandomError
					};
				});
	}

	private static Numeric CalculateUPolMean(
		IEnumerable<decimal> values,
		DSensCalibrationContext context,
		IDSensRoundingService roundingService)
	{
		// Averages raw values, then rounds via RoundMeanValue with the context's rounding
		// configuration, which depends on the polarization value and unit.
		return values
			.Average()
			.ToNumeric(roundingService.RoundMeanValue, context.ToRoundingConfig());
	}

	private static Numeric CalculateUPolRandomError(
		IEnumerable<decimal> values,
		IDSensRoundingService roundingService)
	{
		return values
			.StandardDeviation()
			.ToNumeric(roundingService.RoundRandomErrorValue);
	}

	/// <summary>
	/// Equality compares the rounded Mean and RandomError.
	/// </summary>
	protected override IEnumerable<object> GetEqualityComponents()
	{
		yield return Mean;
		yield return RandomError;
	}
}
