/*
 * Turns raw burette readings into per-dispense increments for one nominal stroke. Create first
 * checks that the stroke, measurements and setup are present. It then runs
 * CalculateIntermediateValues lazily, and ValidationStateBuilder.Aggregate combines the
 * per-increment results into one result that becomes the read-only Items. The readings are
 * filtered to the stroke's dispense positions and cut into five repetitions before differencing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects;

public sealed class BuretteDriveIntermediateValues : ValueObject
{
	public IReadOnlyCollection<BuretteDriveIntermediateValue> Items { get; init; }

	private BuretteDriveIntermediateValues()
	{
	}

	internal static Result<BuretteDriveIntermediateValues, IValidationState> Create(NominalStroke nominalStroke, BuretteDriveMeasurements measurements, BuretteDriveTestSetup testSetup)
	{
		measurements.ThrowIfNull("measurements");
		return Validate(nominalStroke, measurements, testSetup).Bind((Unit _) => ValidationStateBuilder.Aggregate(CalculateIntermediateValues(nominalStroke, measurements, testSetup))).Map((IEnumerable<BuretteDriveIntermediateValue> intermediateValues) => new BuretteDriveIntermediateValues
		{
			Items = intermediateValues.ToReadOnlyCollection()
		});
	}

	private static IEnumerable<Result<BuretteDriveIntermediateValue, IValidationState>> CalculateIntermediateValues(NominalStroke nominalStroke, BuretteDriveMeasurements measurementsCollection, BuretteDriveTestSetup testSetup)
	{
		// Keeps only readings at the stroke's available dispense positions, sorted by Index, so
		// that slicing by count lines up with the dispenses.
		IReadOnlyCollection<BuretteDriveMeasurement> measurements = measurementsCollection.FilterBy(nominalStroke);
		int dispensesCount = nominalStroke.AvailableDispenses.Count;
		// Five repetitions of dispensesCount readings each. A short list gives shorter or empty
		// slices, and readings past the fifth slice are ignored.
		for (int i = 0; i < 5; i++)
		{
			BuretteDriveMeasurement[] measurementsByRepetition = measurements.Skip(i * dispensesCount).Take(dispensesCount).ToArray();
			for (int j = 0; j < measurementsByRepetition.Length; j++)
			{
				BuretteDriveMeasurement measurement = measurementsByRepetition[j];
				// The first reading of a repetition is taken as it is, and every later one minus
				// its predecessor: readings 1.00, 2.02 and 2.99 give 1.00, 1.02 and 0.97. Each
				// filtered reading and its nominal value must be set, because Nullable .Value
				// throws otherwise.
				decimal value = ((j == 0)
					? measurement.Value.Value
					: (measurement.Value.Value - measurementsByRepetition[j - 1].Value.Value));
				yield return BuretteDriveIntermediateValue.Create(new BuretteDriveIntermediateValueCandidate(measurement.Index, value, measurement.NominalValue.Value));
			}
		}
	}

	private static Result<Unit, IValidationState> Validate(NominalStroke nominalStroke, BuretteDriveMeasurements measurements, BuretteDriveTestSetup calibrationSettings)
	{
		return ValidationStateBuilder.Pure().AppendErrors(nominalStroke.AutoRequireArgument("nominalStroke").NotNull().Errors)
			.AppendErrors(measurements.AutoRequireArgument("measurements").NotNull().Errors)
			.AppendErrors(calibrationSettings.AutoRequireArgument("calibrationSettings").NotNull().Errors);
	}

	/// <summary>
	/// Items are compared in order, so the same increments in another order are not equal.
	/// </summary>
	protected override IEnumerable<object> GetEqualityComponents()
	{
		foreach (BuretteDriveIntermediateValue item in Items)
		{
			yield return item;
		}
	}
}
