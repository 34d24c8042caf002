/*
 * Holds one increment derived from the burette readings, together with the index of the
 * measurement it came from and that measurement's nominal value. Instances come only from Create,
 * which copies a candidate, and equality compares all three stored properties.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects;

public sealed class BuretteDriveIntermediateValue : ValueObject
{
	public long Index { get; init; }

	public decimal? Value { get; init; }

	public decimal NominalValue { get; init; }

	/// <summary>
	/// True when an increment is present. The stroke statistics read Value directly, so it must be
	/// set by the time they run.
	/// </summary>
	public bool HasValue
	{
		get
		{
			return Value.HasValue;
		}
	}

	private BuretteDriveIntermediateValue()
	{
	}

	internal static Result<BuretteDriveIntermediateValue, IValidationState> Create(BuretteDriveIntermediateValueCandidate candidate)
	{
		candidate.ThrowIfNull("candidate");
		// No rule is checked here: a null candidate throws, and any other candidate becomes a
		// value as it is.
		return new BuretteDriveIntermediateValue
		{
			Index = candidate.Index,
			Value = candidate.Value,
			NominalValue = candidate.NominalValue
		};
	}

	protected override IEnumerable<object> GetEqualityComponents()
	{
		yield return Index;
		yield return Value;
		yield return NominalValue;
	}

	public override string ToString()
	{
		return $"{Index}: {Value} ({NominalValue})";
	}

	/// <summary>
	/// Has nothing to check and returns the pure success state whatever the data is.
	/// </summary>
	public static Result<Unit, IValidationState> Validate()
	{
		return ValidationStateBuilder.Pure();
	}
}
