/*
 * Represents one burette reading with its position in the test, built from a candidate by Create.
 * Create requires the candidate and the rounding service and runs Validate on the three indexes.
 * Only on success does it derive the stroke percentage and stroke value from the stroke index and
 * round the reading through the rounding service.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects;

public sealed class BuretteDriveMeasurement : ValueObject
{
	public long Index { get; init; }

	public long RepetitionIndex { get; init; }

	public long StrokeIndex { get; init; }

	public long StrokePercentage { get; init; }

	public decimal StrokeValue { get; init; }

	/// <summary>
	/// Read back through NumericValue, so it is null whenever the candidate had no reading.
	/// </summary>
	public decimal? Value => NumericValue?.OriginalValue;

	public Numeric? NumericValue { get; init; }

	public decimal? NominalValue { get; init; }

	public DateTimeOffset Created { get; init; }

	private BuretteDriveMeasurement()
	{
	}

	/// <summary>
	/// StrokePercentage uses long integer division and truncates, while StrokeValue uses decimal
	/// division. A missing reading leaves NumericValue null instead of being rounded.
	/// </summary>
	internal static Result<BuretteDriveMeasurement, IValidationState> Create(BuretteDriveMeasurementInternalCandidate candidate, IBuretteDriveRoundingService buretteDriveRounding)
	{
		candidate.ThrowIfNull("candidate");
		buretteDriveRounding.ThrowIfNull("buretteDriveRounding");
		// The stroke position gives the dispensed share of the stroke: position 3 of the ten
		// nominal values is 30 %, a stroke value of 0.3.
		return Validate(candidate).Map((Unit _) => new BuretteDriveMeasurement
		{
			Index = candidate.Index,
			RepetitionIndex = candidate.RepetitionIndex,
			StrokeIndex = candidate.StrokeIndex,
			StrokePercentage = candidate.StrokeIndex * 100 / BuretteDriveCalibrationConsts.NominalValuesCount,
			StrokeValue = (decimal)candidate.StrokeIndex / BuretteDriveCalibrationConsts.NominalValuesCount,
			NumericValue = candidate.Value is { } value ? Numeric.Create(buretteDriveRounding.RoundMeasurement(value)) : null,
			NominalValue = candidate.NominalValue,
			Created = candidate.Created
		});
	}

	/// <summary>
	/// Rejects an Index, RepetitionIndex or StrokeIndex below 1. The checks are chained, and each
	/// appends its own error when its index fails.
	/// </summary>
	private static Result<Unit, IValidationState> Validate(BuretteDriveMeasurementInternalCandidate candidate)
	{
		candidate.ThrowIfNull("candidate");
		return ValidationStateBuilder.Pure().AppendErrorIf(candidate.Index < 1, BuretteDriveCalibrationErrors.IndexCannotBeLessThanOne())
			.AppendErrorIf(candidate.RepetitionIndex < 1, BuretteDriveCalibrationErrors.RepetitionIndexCannotBeLessThanOne())
			.AppendErrorIf(candidate.StrokeIndex < 1, BuretteDriveCalibrationErrors.StrokeIndexCannotBeLessThanOne());
	}

	/// <summary>
	/// StrokePercentage and StrokeValue are left out because both follow from StrokeIndex. Created
	/// takes part, so equal readings with different timestamps are not equal.
	/// </summary>
	protected override IEnumerable<object> GetEqualityComponents()
	{
		yield return Index;
		yield return RepetitionIndex;
		yield return StrokeIndex;
		yield return Value;
		yield return NominalValue;
		yield return Created;
	}

	public override string ToString()
	{
		return $"{Index}: {Value} ({NominalValue})";
	}
}
