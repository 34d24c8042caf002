/*
 * Computes the statistics for one nominal stroke and judges them against the test setup. Create
 * checks its inputs and builds the intermediate increments from the measurements. From their
 * unrounded values it derives mean, minimum, maximum, span, random error and systematic error,
 * then asks BuretteDriveUncertaintyCalculations for the uncertainty based on the random error.
 * Pass and fail are decided before rounding; only the stored figures are rounded, test figures
 * through RoundTestResult and the uncertainty through RoundUncertainty. A failure at any step ends
 * the chain with its validation state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.Extensions;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects;

public sealed class BuretteDriveStrokeCalculations : ValueObject
{
	public NominalStroke NominalStroke { get; init; }

	public Numeric Mean { get; init; }

	public Numeric Min { get; init; }

	public Numeric Max { get; init; }

	public Numeric Span { get; init; }

	public Numeric RandomError { get; init; }

	public Numeric SystematicError { get; init; }

	public Numeric Uncertainty { get; init; }

	public TestResult RandomErrorResult { get; init; }

	public TestResult SystematicErrorResult { get; init; }

	private BuretteDriveStrokeCalculations()
	{
	}

	internal static Result<BuretteDriveStrokeCalculations, IValidationState> Create(NominalStroke nominalStroke, BuretteDriveMeasurements measurements, BuretteDriveTestSetup testSetup, IBuretteDriveRoundingService roundingService)
	{
		// A null rounding service throws, while the other inputs are checked by Validate and
		// reported as validation errors.
		roundingService.ThrowIfNull("roundingService");
		return Validate(nominalStroke, measurements, testSetup).Bind((Unit _) => BuretteDriveIntermediateValues.Create(nominalStroke, measurements, testSetup)).Bind((BuretteDriveIntermediateValues intermediateValues) =>
		{
			// Every increment must have a value, and at least two are needed: the mean divides by
			// the count and the standard deviation by the count minus one.
			decimal[] values = intermediateValues.Items.Select((BuretteDriveIntermediateValue m) => m.Value.Value).ToArray();
			decimal mean = values.Sum() / values.Length;
			decimal min = values.Min((decimal x) => x);
			decimal max = values.Max((decimal x) => x);
			// Span is the spread of the increments: a minimum of 0.98 and a maximum of 1.03 give
			// 0.05.
			decimal span = max - min;
			decimal randomError = StandardDeviation(values, mean);
			// The systematic error is the mean minus the smallest nominal value. With a mean of
			// 1.02 and nominals of 1.00 it is 0.02, and it can be negative: its size is
			// compared with the limit.
			decimal systematicError = mean - intermediateValues.Items.Min((BuretteDriveIntermediateValue m) => m.NominalValue);
			// A value equal to the limit already fails. The systematic error is compared by its
			// size, so with a limit of 0.02 both 0.02 and -0.02 fail.
			TestResult randomErrorResult = ((randomError >= testSetup.MaxRandomError) ? TestResult.Failed : TestResult.Passed);
			TestResult systematicErrorResult = ((Math.Abs(systematicError) >= testSetup.MaxSystematicError) ? TestResult.Failed : TestResult.Passed);
			return BuretteDriveUncertaintyCalculations.Create(randomError, nominalStroke, testSetup).Map((BuretteDriveUncertaintyCalculations uncertaintyCalcs) => new BuretteDriveStrokeCalculations
			{
				NominalStroke = nominalStroke,
				Mean = mean.ToNumeric(roundingService.RoundTestResult),
				Min = min.ToNumeric(roundingService.RoundTestResult),
				Max = max.ToNumeric(roundingService.RoundTestResult),
				Span = span.ToNumeric(roundingService.RoundTestResult),
				RandomError = randomError.ToNumeric(roundingService.RoundTestResult),
				SystematicError = systematicError.ToNumeric(roundingService.RoundTestResult),
				Uncertainty = uncertaintyCalcs.Value.ToNumeric(roundingService.RoundUncertainty),
				RandomErrorResult = randomErrorResult,
				SystematicErrorResult = systematicErrorResult
			});
		});
	}

	private static Result<Unit, IValidationState> Validate(NominalStroke nominalStroke, BuretteDriveMeasurements measurements, BuretteDriveTestSetup testSetup)
	{
		return ValidationStateBuilder.Pure().AppendErrors(nominalStroke.AutoRequireArgument("nominalStroke").NotNull().Errors)
			.AppendErrors(measurements.AutoRequireArgument("measurements").NotNull().Errors)
			.AppendErrors(testSetup.AutoRequireArgument("testSetup").NotNull().Errors);
	}

	/// <summary>
	/// Sample standard deviation: the squared deviations from the mean are summed, divided by n - 1
	/// and rooted in double precision. For 1.0 and 1.2 the mean is 1.1, the squares sum to 0.02,
	/// and the result is about 0.141.
	/// </summary>
	private static decimal StandardDeviation(ICollection<decimal> values, decimal mean)
	{
		return (decimal)Math.Sqrt((double)values.Select((decimal val) => (val - mean) * (val - mean)).Sum() / (values.Count - 1));
	}

	protected override IEnumerable<object> GetEqualityComponents()
	{
		yield return NominalStroke;
		yield return Mean;
		yield return Min;
		yield return Max;
		yield return Span;
		yield return RandomError;
		yield return SystematicError;
	}
}
