/*
 * Holds the full set of burette readings for a calibration. Create builds one measurement per used
 * candidate through CreateMeasurements and combines their results with
 * ValidationStateBuilder.Aggregate, so the set exists only if every individual measurement is
 * valid. FilterBy then selects the readings that belong to one nominal stroke, which the
 * intermediate-value calculation consumes.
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
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects;

public sealed class BuretteDriveMeasurements : ValueObject
{
	public IReadOnlyCollection<BuretteDriveMeasurement> Items { get; init; }

	private BuretteDriveMeasurements()
	{
	}

	internal static Result<BuretteDriveMeasurements, IValidationState> Create(BuretteDriveMeasurementsCandidate candidate, IBuretteDriveRoundingService buretteDriveRoundingService)
	{
		candidate.ThrowIfNull("candidate");
		return ValidationStateBuilder.Aggregate(CreateMeasurements(candidate, buretteDriveRoundingService)).Map((IEnumerable<BuretteDriveMeasurement> measurements) => new BuretteDriveMeasurements
		{
			Items = measurements.ToReadOnlyCollection()
		});
	}

	/// <summary>
	/// Groups readings by StrokeValue and keeps the groups whose key appears in the stroke's
	/// AvailableDispenses, then flattens them and sorts by Index. A reading whose stroke value
	/// matches no dispense is dropped.
	/// </summary>
	internal IReadOnlyCollection<BuretteDriveMeasurement> FilterBy(NominalStroke nominalStroke)
	{
		nominalStroke.ThrowIfNull("nominalStroke");
		return Items.GroupBy((BuretteDriveMeasurement i) => i.StrokeValue).Where((IGrouping<decimal, BuretteDriveMeasurement> group) => nominalStroke.AvailableDispenses.Contains(group.Key))
			.SelectMany((IGrouping<decimal, BuretteDriveMeasurement> group) => group)
			.OrderBy((BuretteDriveMeasurement m) => m.Index)
			.ToReadOnlyCollection();
	}

	private static IEnumerable<Result<BuretteDriveMeasurement, IValidationState>> CreateMeasurements(BuretteDriveMeasurementsCandidate candidate, IBuretteDriveRoundingService buretteDriveRoundingService)
	{
		candidate.ThrowIfNull("candidate");
		IReadOnlyCollection<BuretteDriveMeasurementCandidate> measurements = candidate.Items;
		// Candidates are read in five slices of ten. The slice number (i + 1) and the position
		// inside the slice (j + 1) are passed as the internal candidate's index arguments, and
		// candidates past the fiftieth are never used.
		int nominalValuesCount = 10;
		for (int i = 0; i < 5; i++)
		{
			BuretteDriveMeasurementCandidate[] measurementsByStroke = measurements.Skip(i * nominalValuesCount).Take(nominalValuesCount).ToArray();
			for (int j = 0; j < measurementsByStroke.Length; j++)
			{
				BuretteDriveMeasurementCandidate measurement = measurementsByStroke[j];
				yield return BuretteDriveMeasurement.Create(new BuretteDriveMeasurementInternalCandidate(measurement.Index, j + 1, i + 1, measurement.Value, measurement.NominalValue, measurement.Created), buretteDriveRoundingService);
			}
		}
	}

	/// <summary>
	/// Measurements are compared in order, item by item.
	/// </summary>
	protected override IEnumerable<object> GetEqualityComponents()
	{
		foreach (BuretteDriveMeasurement item in Items)
		{
			yield return item;
		}
	}
}
