/*
 * Computes four combined uncertainties (polarization gain, polarization offset, measurement gain,
 * measurement offset) from the polarizations at 2000, 0 and -2000. Validate first requires all
 * three polarizations to be present and at those exact values. Per-polarization uncertainty
 * calculations are then built with the test setup's digital multimeter, and their failures are
 * merged through ValidationStateBuilder.Flatten. The gain values use the positive and negative
 * polarizations and the offset values use only the zero one. Each value is a root-sum-of-squares,
 * and the measurement gain also adds resistor-box terms.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects.Calculations;

public sealed class DSensCombinedUncertaintyCalculations : ValueObject
{
	private DSensCombinedUncertaintyCalculations() {}

	internal decimal PolarizationGainCombinedUncertaintyValue { get; init; }

	internal decimal PolarizationOffsetCombinedUncertaintyValue { get; init; }

	internal decimal MeasurementGainCombinedUncertaintyValue { get; init; }

	internal decimal MeasurementOffsetCombinedUncertaintyValue { get; init; }

	/// <summary>
	/// Stands in for ResistorBox.Uncertainty when it is null; through the measurement-gain formula
	/// it becomes 91 / 2 / 1000000 * 20 = 0.00091 per resistor term.
	/// </summary>
	private const decimal _defaultUncertaintyResistor = 91;

	internal static Result<DSensCombinedUncertaintyCalculations, IValidationState> Create(
		DSensPolarization positivePolarization,
		DSensPolarization zeroVoltagePolarization,
		DSensPolarization negativePolarization,
		DSensTestSetupCandidate dSensTestSetupCandidate)
	{
		return Validate(
			positivePolarization,
			zeroVoltagePolarization,
			negativePolarization)
			.Bind(_ => DSensPolarizationUncertaintyCalculations.Create(
				positivePolarization,
				dSensTestSetupCandidate.DigitalMultimeter))
			.Combine(DSensPolarizationUncertaintyCalculations.Create(
				zeroVoltagePolarization,
				dSensTestSetupCandidate.DigitalMultimeter), ValidationStateBuilder.Flatten)
			.Combine(DSensPolarizationUncertaintyCalculations.Create(
				negativePolarization,
				dSensTestSetupCandidate.DigitalMultimeter), ValidationStateBuilder.Flatten)
			.Map((positiveVoltageCalculations, zeroVoltageCalculations, negativeVoltageCalculations) =>
				new DSensCombinedUncertaintyCalculations
				{
					PolarizationGainCombinedUncertaintyValue = CalculatePolarizationGainCombinedUncertaintyValue(
						positiveVoltageCalculations,
						negativeVoltageCalculations),
					PolarizationOffsetCombinedUncertaintyValue = CalculatePolarizationOffsetCombinedUncertaintyValue(
						zeroVoltageCalculations),
					MeasurementGainCombinedUncertaintyValue = CalculateMeasurementGainCombinedUncertaintyValue(
						positiveVoltageCalculations,
						negativeVoltageCalculations,
						dSensTestSetupCandidate.ResistorBox),
					MeasurementOffsetCombinedUncertaintyValue = CalculateMeasurementOffsetCombinedUncertaintyValue(
						zeroVoltageCalculations)
				});
	}

	/// <summary>
	/// Root-sum-of-squares of the DVM and repeatability terms of both the positive and negative
	/// polarizations, four terms in all.
	/// </summary>
	private static decimal CalculatePolarizationGainCombinedUncertaintyValue(
		DSensPolarizationUncertaintyCalculations positiveVoltageCalculations,
		DSensPolarizationUncertaintyCalculations negativeVoltageCalculations)
	{
		return CombineUncertaintyCalculations(
			positiveVoltageCalculations.DmmUDvm,
			negativeVoltageCalculations.DmmUDvm,
			positiveVoltageCalculations.DmmURepeatability,
			negativeVoltageCalculations.DmmURepeatability);
	}

	/// <summary>
	/// Uses only the zero-voltage polarization, because the offset is taken at 0.
	/// </summary>
	public static decimal CalculatePolarizationOffsetCombinedUncertaintyValue(
		DSensPolarizationUncertaintyCalculations zeroVoltageCalculations)
	{
		return CombineUncertaintyCalculations(
			zeroVoltageCalculations.DmmUDvm,
			zeroVoltageCalculations.DmmURepeatability);
	}

	/// <summary>
	/// DMM terms are scaled by 0.10, the temperature coefficient by 0.02, and sensor repeatability
	/// is used unscaled. The resistor uncertainty and temperature-coefficient terms each appear
	/// twice, once beside each polarization's terms, so each contributes its square twice; with a
	/// null uncertainty each of the two resistor terms is 0.00091.
	/// </summary>
	public static decimal CalculateMeasurementGainCombinedUncertaintyValue(
		DSensPolarizationUncertaintyCalculations positiveVoltageCalculations,
		DSensPolarizationUncertaintyCalculations negativeVoltageCalculations,
		ResistorBoxCalculationsCandidate resistorBox)
	{
		return CombineUncertaintyCalculations(
			positiveVoltageCalculations.DmmUDvm * 0.10m,
			negativeVoltageCalculations.DmmUDvm * 0.10m,
			positiveVoltageCalculations.DmmURepeatability * 0.10m,
			negativeVoltageCalculations.DmmURepeatability * 0.10m,
			(resistorBox.Uncertainty ?? _defaultUncertaintyResistor) / 2 / 1000000 * 20,
			resistorBox.TemperatureCoefficient * 0.02m,
			(resistorBox.Uncertainty ?? _defaultUncertaintyResistor) / 2 / 1000000 * 20,
			resistorBox.TemperatureCoefficient * 0.02m,
			positiveVoltageCalculations.SensorURepeatability,
			negativeVoltageCalculations.SensorURepeatability);
	}

	/// <summary>
	/// Same scaling of 0.1 as the measurement gain for the DMM terms, with the zero-voltage sensor
	/// repeatability added unscaled.
	/// </summary>
	private static decimal CalculateMeasurementOffsetCombinedUncertaintyValue(
		DSensPolarizationUncertaintyCalculations zeroVoltageCalculations)
	{
		return CombineUncertaintyCalculations(
			zeroVoltageCalculations.DmmUDvm * 0.100m,
			zeroVoltageCalculations.DmmURepeatability * 0.100m,
			zeroVoltageCalculations.SensorURepeatability);
	}

	/// <summary>
	/// Square root of the sum of squares, e.g. inputs 3 and 4 give sqrt(9 + 16) = 5; no inputs give
	/// 0. Squaring very large decimals throws OverflowException.
	/// </summary>
	private static decimal CombineUncertaintyCalculations(params decimal[] parameters)
	{
		var squaredSum = 0m;

		foreach (var parameter in parameters)
		{
			squaredSum += parameter * parameter;
		}

		// Math.Sqrt takes a double, so the result carries double precision rather than full
		// decimal precision.
		squaredSum = (decimal)Math.Sqrt((double)squaredSum);

		return squaredSum;
	}

	/// <summary>
	/// Every check appends to one builder, so all errors are reported together instead of stopping
	/// at the first. The value checks are guarded by "is not null", so a missing polarization
	/// yields only its NotNull error; the "?? 0" exists only because the error argument is
	/// evaluated even when the condition is false.
	/// </summary>
	internal static Result<MediatR.Unit, IValidationState> Validate(
		DSensPolarization positivePolarization,
		DSensPolarization zeroVoltagePolarization,
		DSensPolarization negativePolarization)
	{
		return ValidationStateBuilder
			.Pure()
			.AppendErrors(positivePolarization.AutoRequireArgument().NotNull().Errors)
			.AppendErrors(zeroVoltagePolarization.AutoRequireArgument().NotNull().Errors)
			.AppendErrors(negativePolarization.AutoRequireArgument().NotNull().Errors)
			.AppendErrorIf(
				positivePolarization is not null &&
				positivePolarization.PolarizationValue != 2000,
				DSensCalibrationErrors.InvalidPolarizationValue(positivePolarization?.PolarizationValue ?? 0, 2000))
			.AppendErrorIf(
				zeroVoltagePolarization is not null &&
				zeroVoltagePolarization.PolarizationValue != 0,
				DSensCalibrationErrors.InvalidPolarizationValue(zeroVoltagePolarization?.PolarizationValue ?? 0, 0))
			.AppendErrorIf(
				negativePolarization is not null &&
				negativePolarization.PolarizationValue != -2000,
				DSensCalibrationErrors.InvalidPolarizationValue(negativePolarization?.PolarizationValue ?? 0, -2000));
	}

	/// <summary>
	/// Equality uses the four computed values only.
	/// </summary>
	protected override IEnumerable<object> GetEqualityComponents()
	{
		yield return PolarizationGainCombinedUncertaintyValue;
		yield return PolarizationOffsetCombinedUncertaintyValue;
		yield return MeasurementGainCombinedUncertaintyValue;
		yield return MeasurementOffsetCombinedUncertaintyValue;
	}
}
