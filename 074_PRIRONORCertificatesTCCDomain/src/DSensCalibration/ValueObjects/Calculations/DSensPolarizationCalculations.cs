/*
 * Builds the calculations for one polarization. It produces a mean and random error for the DMM
 * readings and another pair for the sensor readings, merging failures of either with
 * ValidationStateBuilder.Flatten. It also derives a current from the DMM average across a fixed
 * reference resistance.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects.Calculations;

public sealed class DSensPolarizationCalculations : ValueObject
{
	/// <summary>
	/// Divisor that turns the DMM average into a current.
	/// </summary>
	private const int ReferenceResistance = 10000;

	private DSensPolarizationCalculations() {}

	public required Numeric CalculatedCurrentValueDVM { get; init; }

	public required DSensMeasurementsCalculations DMM { get; init; }

	public required DSensMeasurementsCalculations Sensor { get; init; }

	internal static Result<DSensPolarizationCalculations, IValidationState> Create(
		DSensMeasurements dmmMeasurements,
		DSensMeasurements sensorMeasurements,
		IDSensRoundingService roundingService)
	{
		// sensorMeasurements is not checked here, but DSensMeasurementsCalculations.Create throws
		// for it when null.
		dmmMeasurements.ThrowIfNull();
		roundingService.ThrowIfNull();

		return DSensMeasurementsCalculations
			.Create(dmmMeasurements, roundingService)
			.Combine(DSensMeasurementsCalculations.Create(sensorMeasurements, roundingService), ValidationStateBuilder.Flatten)
			.Map((dmmCalcs, sensorCalcs) =>
			{
				return new DSensPolarizationCalculations
				{
					CalculatedCurrentValueDVM = CalculateUPolCurrentValueDVM(dmmMeasurements, roundingService),
					DMM = dmmCalcs,
					Sensor = sensorCalcs
				};
			});
	}

	/// <summary>
	/// Recomputes the average from raw values rather than using the rounded DMM mean, e.g. an
	/// average of 20 gives 20 / 10000 * 1000 = 2 before RoundCurrentDmmValue.
	/// </summary>
	private static Numeric CalculateUPolCurrentValueDVM(DSensMeasurements dmmMeasurements, IDSensRoundingService roundingService)
	{
		return (dmmMeasurements.Measurements
			.Select(m => m.Value.Value.OriginalValue)
			.Average() / ReferenceResistance * 1000)
			.ToNumeric(roundingService.RoundCurrentDmmValue);
	}

	/// <summary>
	/// Only the derived current takes part in equality; DMM and Sensor do not.
	/// </summary>
	protected override IEnumerable<object> GetEqualityComponents()
	{
		yield return CalculatedCurrentValueDVM;
	}
}
