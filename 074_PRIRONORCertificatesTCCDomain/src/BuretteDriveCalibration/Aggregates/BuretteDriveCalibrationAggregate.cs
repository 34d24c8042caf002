/*
 * Models one burette drive calibration test. Create validates the test id and builds a default,
 * valueless measurement set. SetCalibrationData then validates new data, replaces TestSetup and
 * Measurements, tries to compute Calculations and derives TestResult and IsCalibrationCompleted
 * from them. The rounding service given to Create is kept and reused for every later measurement
 * and calculation build.
 */
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.ValueObjects;
using NorreRo.Common.Domain.Extensions;
using CSharpFunctionalExtensions;
using Result = CSharpFunctionalExtensions.Result;
using static CSharpFunctionalExtensions.ResultExtensions;

namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Aggregates;

public class BuretteDriveCalibrationAggregate : TccAggregateRoot<DeviceTestId>
{
  private BuretteDriveCalibrationAggregate() {}

  /// <summary>
  /// Only set by Create, so instances built through the private constructor have no service for the
  /// later steps.
  /// </summary>
  private IBuretteDriveRoundingService RoundingService { get; init; }

  public BuretteDriveTestSetup TestSetup { get; private set; }

  public BuretteDriveMeasurements Measurements { get; private set; }

  public BuretteDriveCalculations Calculations { get; private set; }

  public bool IsCalibrationCompleted { get; private set; }

  public TestResult TestResult { get; private set; }

  public static Result<BuretteDriveCalibrationAggregate, IValidationState> Create(CreateBuretteDriveCalibrationCandidate candidate, IBuretteDriveRoundingService roundingService)
  {
    candidate.ThrowIfNull(nameof(candidate));
    roundingService.ThrowIfNull(nameof(roundingService));
    
    // Each step runs only if the previous one succeeded; a failure returns its validation state
    // and no aggregate.
    return ValidateCreate(candidate)
      .Bind(_ => CreateDefaultMeasurements(roundingService))
      .Map(measurements => new BuretteDriveCalibrationAggregate
      {
        Id = candidate.TestId,
        Measurements = measurements,
        RoundingService = roundingService
      });
  }

  public Result<Unit, IValidationState> SetCalibrationData(BuretteDriveCalibrationDataCandidate candidate)
  {
    candidate.ThrowIfNull(nameof(candidate));
    
    // Combine runs both builds and merges their errors with Flatten, so one call reports setup and
    // measurement problems together.
    return (ValidateCalibrationData(candidate)
        .Bind(_ => BuretteDriveTestSetup.Create(candidate.TestSetup)).Combine(settings => BuretteDriveMeasurements.Create(candidate.Measurements, RoundingService), ValidationStateBuilder.Flatten)
        .Tap(data =>
        {
          // Stored before calculating: if BuretteDriveCalculations.Create fails, the new setup and
          // measurements stay, but Calculations and TestResult keep their previous values because
          // the later steps are skipped.
          TestSetup = data.Item1;
          Measurements = data.Item2;
        })
        .Check(_ => TryCalculate(Measurements, TestSetup))
        .Tap(SetIsSuccess))
      .AsUnit();
  }

  private Result<Unit, IValidationState> TryCalculate(BuretteDriveMeasurements measurements, BuretteDriveTestSetup testSetup)
  {
    // Incomplete data is not an error here. Calculations is cleared and Pure() is returned, so
    // SetIsSuccess still runs and sets the result to NA.
    if (ValidateBeforeCalculations(measurements).IsFailure)
    {
      Calculations = null;
      return ValidationStateBuilder.Pure();
    }
    
   return BuretteDriveCalculations.Create(measurements, testSetup, RoundingService)
      .Tap(calculations => Calculations = calculations)
      .AsUnit();
  }

  #region Validation
  
  private static Result<Unit, IValidationState> ValidateCreate(CreateBuretteDriveCalibrationCandidate candidate)
  {
    candidate.ThrowIfNull(nameof(candidate));

    return ValidationStateBuilder.Pure()
      .AppendErrors(candidate.TestId.AutoRequireArgument().NotNull().Errors)
      ;
  }

  private static Result<Unit, IValidationState> ValidateCalibrationData(BuretteDriveCalibrationDataCandidate candidate)
  {
    candidate.ThrowIfNull(nameof(candidate));

    return ValidationStateBuilder.Pure()
      .AppendErrors(candidate.Measurements.AutoRequireArgument().NotNull().Errors)
      .AppendErrors(candidate.Measurements?.Items.AutoRequireArgument(".Items").NotNull().Errors)
      .AppendErrors(candidate.TestSetup.AutoRequireArgument().NotNull().Errors)
      ;  
  }

  private static Result<Unit, IValidationState> ValidateBeforeCalculations(BuretteDriveMeasurements measurements)
  {
    measurements.ThrowIfNull(nameof(measurements));

    // Requires exactly MeasurementsCount non-null items, each with both Value and NominalValue.
    // For example, one item without a Value adds NotEnoughDataToCalculate.
    return ValidationStateBuilder.Pure()
      .AppendErrors(measurements.Items.SelectMany(m => m.AutoRequireArgument().NotNull().Errors))
      .AppendErrorIf(measurements.Items.Count != BuretteDriveCalibrationConsts.MeasurementsCount || measurements.Items.Any(m => !m.Value.HasValue || !m.NominalValue.HasValue), BuretteDriveCalibrationErrors.NotEnoughDataToCalculate());
  }

  /// <summary>
  /// Items are indexed from 1 to MeasurementsCount, with no value or nominal value and the current
  /// time.
  /// </summary>
  private static Result<BuretteDriveMeasurements, IValidationState> CreateDefaultMeasurements(IBuretteDriveRoundingService roundingService) =>
    BuretteDriveMeasurements.Create(
      candidate: new BuretteDriveMeasurementsCandidate(Items: Enumerable
        .Range(1, BuretteDriveCalibrationConsts.MeasurementsCount)
        .Select(index => new BuretteDriveMeasurementCandidate(index, null, null, DateTimeOffset.Now))
        .ToReadOnlyCollection()), buretteDriveRoundingService: roundingService);

  private void SetIsSuccess()
  {
    if (Calculations != null)
    {
      // Passed only when all six random and systematic results for strokes 10, 50 and 100 are
      // Passed; any other value in any of them gives Failed.
      TestResult = Calculations.Stroke10.RandomErrorResult == TestResult.Passed 
                   && Calculations.Stroke10.SystematicErrorResult == TestResult.Passed 
                   && Calculations.Stroke50.RandomErrorResult == TestResult.Passed 
                   && Calculations.Stroke50.SystematicErrorResult == TestResult.Passed 
                   && Calculations.Stroke100.RandomErrorResult == TestResult.Passed 
                   && Calculations.Stroke100.SystematicErrorResult == TestResult.Passed 
        ? TestResult.Passed 
        : TestResult.Failed;
      IsCalibrationCompleted = true;
    }
    else
    {
      // Without calculations the result is NA and the calibration counts as not completed.
      TestResult = TestResult.NA;
      IsCalibrationCompleted = false;
    }
  }

  #endregion
}
