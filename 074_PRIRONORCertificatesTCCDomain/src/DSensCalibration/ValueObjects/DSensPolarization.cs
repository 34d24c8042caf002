/*
 * Builds one polarization point from a candidate. It runs the specification on the candidate and
 * then on its polarization value. Next it creates the DMM measurements in a millivolt context and
 * the sensor measurements in a microampere context. If either set is partial, the calculation step
 * is skipped and Calculations stays null while IsPartial is true. Otherwise
 * DSensPolarizationCalculations supplies the means, random errors and DMM current.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects.Calculations;
using PRIRONOR.Certificates.TCC.Domain.Extensions;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;

public sealed class DSensPolarization : ValueObject
{
	private DSensPolarization() {}

	public required DSensMeasurements DMM { get; init; }

	public required DSensMeasurements Sensor { get; init; }

	/// <summary>
	/// DSensCombinedUncertaintyCalculations.Validate accepts only 2000, 0 and -2000 for the
	/// positive, zero and negative points.
	/// </summary>
	public required decimal PolarizationValue { get; init; }

	/// <summary>
	/// Null whenever IsPartial is true, so readers must check IsPartial first.
	/// </summary>
	public required DSensPolarizationCalculations Calculations { get; init; }

	// Use init for these to prevent changes after creation
	internal bool IsPartial { get; init; }

	/// <summary>
	/// Throws on null arguments; validation and measurement-creation failures come back as a failed
	/// Result instead.
	/// </summary>
	internal static Result<DSensPolarization, IValidationState> Create(
		DSensPolarizationCandidate candidate,
		ISpecificationFactory specFactory,
		IDSensRoundingService dSensRoundingService)
	{
		candidate.ThrowIfNull();
		specFactory.ThrowIfNull();
		dSensRoundingService.ThrowIfNull();

		// Check runs the polarization-value specification only after the candidate specification
		// passes, and keeps the original success value.
		return specFactory
			.IsSatisfiedBy(candidate)
			.Check(_ => specFactory.IsSatisfiedBy(candidate.PolarizationValue))
			.Bind(_ => CreateDmmMeasurements(candidate, dSensRoundingService))
			.Combine(_ => CreateSensorMeasurements(candidate, dSensRoundingService), ValidationStateBuilder.Flatten)
			.Bind((dmmMeasurements, sensorMeasurements) =>
				TryCalculate(dmmMeasurements, sensorMeasurements, dSensRoundingService)
				.Map(
					calculations => new DSensPolarization
					{
						PolarizationValue = candidate.PolarizationValue.Value,
						DMM = dmmMeasurements,
						Sensor = sensorMeasurements,
						Calculations = calculations,
						IsPartial = DetermineIsPartial(dmmMeasurements, sensorMeasurements)
					}));
	}

	private static Result<DSensMeasurements, IValidationState> CreateDmmMeasurements(
		DSensPolarizationCandidate candidate,
		IDSensRoundingService dSensRoundingService)
	{
		// The DMM readings are put in a millivolt context for the candidate's polarization value.
		return DSensCalibrationContext
			.Create(new DSensCalibrationContextCandidate(candidate.PolarizationValue.Value, DSensUnitOfMeasure.Milivolt))
			.Bind(
				dmmContext => DSensMeasurements.Create(candidate.DmmMeasurements, dSensRoundingService, dmmContext));
	}

	private static Result<DSensMeasurements, IValidationState> CreateSensorMeasurements(
		DSensPolarizationCandidate candidate,
		IDSensRoundingService dSensRoundingService)
	{
		// Sensor readings use the same polarization value but in microamperes, so each set is
		// rounded under its own unit.
		return DSensCalibrationContext
			.Create(new DSensCalibrationContextCandidate(
				candidate.PolarizationValue.Value,
				DSensUnitOfMeasure.Microamper))
			.Bind(sensorContext =>
				DSensMeasurements.Create(candidate.SensorMeasurements, dSensRoundingService, sensorContext));
	}

	/// <summary>
	/// Returns a success even when nothing is calculated, so a partial point is a valid
	/// polarization rather than an error.
	/// </summary>
	private static Result<DSensPolarizationCalculations, IValidationState> TryCalculate(
		DSensMeasurements dmmMeasurements,
		DSensMeasurements sensorMeasurements,
		IDSensRoundingService roundingService)
	{
		if (DetermineIsPartial(dmmMeasurements, sensorMeasurements))
		{
			// Skip calculations if there are not enough measurements
			return ValidationStateBuilder.Pure<DSensPolarizationCalculations>(null!);
		}

		return DSensPolarizationCalculations
			.Create(dmmMeasurements, sensorMeasurements, roundingService);
	}

	/// <summary>
	/// Partial as soon as either reading set is partial.
	/// </summary>
	private static bool DetermineIsPartial(DSensMeasurements dmmMeasurements, DSensMeasurements sensorMeasurements)
		=> dmmMeasurements.IsPartial || sensorMeasurements.IsPartial;

	/// <summary>
	/// Calculations and IsPartial are left out, so equality rests on the readings and the
	/// polarization value.
	/// </summary>
	protected override IEnumerable<object> GetEqualityComponents()
	{
		yield return DMM;
		yield return Sensor;
		yield return PolarizationValue;
	}
}
