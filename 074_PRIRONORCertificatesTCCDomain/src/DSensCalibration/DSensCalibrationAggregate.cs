/*
 * Holds one DSens calibration test and the results computed from it. Create starts the aggregate
 * with three placeholder polarizations, at 2000, 0 and -2000, built from empty candidates.
 * SetCalibrationData then validates new data, replaces the polarizations and clears the old
 * results. It computes DSensTestResults only once no polarization is partial. The chain ends in
 * SetIsSuccess, which derives TestResult and IsCalibrationCompleted from whether results exist.
 * The rounding service and specification factory given at construction are passed to every
 * polarization and result that is built here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Extensions;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Services;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects.Calculations;
using PRIRONOR.Certificates.TCC.Domain.Extensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.DSensCalibration;

public sealed class DSensCalibrationAggregate : TccAggregateRoot<DeviceTestId>
{
    private readonly IDSensRoundingService _dSensRoundingService;
    private readonly ISpecificationFactory _specificationFactory;

    /// <summary>
    /// Private so that an instance only comes from Create, which validates the candidate and fills
    /// Polarizations before anyone can use it.
    /// </summary>
    private DSensCalibrationAggregate(
        DeviceTestId testId,
        IDSensRoundingService dSensRoundingService,
        ISpecificationFactory specificationFactory)
    {
        Id = testId.ThrowIfNull(nameof(testId));
        _dSensRoundingService = dSensRoundingService.ThrowIfNull(nameof(dSensRoundingService));
        _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
    }

    /// <summary>
    /// Replaced as a whole by SetPolarizations; once Create succeeds it holds the three
    /// polarizations in the order 2000, 0, -2000.
    /// </summary>
    public IReadOnlyCollection<DSensPolarization> Polarizations { get; private set; }

    /// <summary>
    /// Gates the result calculation in SetCalibrationData: one partial polarization is enough to
    /// skip it.
    /// </summary>
    private bool IsPartial => Polarizations.Any(p => p.IsPartial);

    /// <summary>
    /// Null until a complete data set has been calculated, and reset to null at the start of every
    /// successful SetCalibrationData.
    /// </summary>
    public DSensTestResults TestResults { get; private set; }

    public bool IsCalibrationCompleted { get; private set; }

    public TestResult TestResult { get; private set; }

    /// <summary>
    /// Fails with the validation errors when TestId is null. Check makes Create fail as well if
    /// building the empty placeholder polarizations fails, so a returned aggregate always has
    /// Polarizations set.
    /// </summary>
    public static Result<DSensCalibrationAggregate, IValidationState> Create(
        CreateDSensCalibrationCandidate candidate,
        ISpecificationFactory specificationFactory,
        IDSensRoundingService dSensRoundingService) =>
        Validate(candidate)
            .Map(_ => new DSensCalibrationAggregate(candidate.TestId, dSensRoundingService, specificationFactory))
            .Check(dSensCalibration => dSensCalibration.SetPolarizations(Array.Empty<DSensPolarizationCandidate>()));

    /// <summary>
    /// Steps run in order: the candidate must satisfy its specification; the polarizations are
    /// replaced; the old results are cleared; the new results are computed only when nothing is
    /// partial. If the specification or the polarizations fail, the old TestResults stays because
    /// Tap never runs. If result creation fails, TestResults stays null. For example, data with one
    /// missing reading leaves TestResults null, and SetIsSuccess then reports NA.
    /// </summary>
    public Result<Unit, IValidationState> SetCalibrationData(DSensCalibrationCandidate candidate) =>
        _specificationFactory
            .IsSatisfiedBy(candidate)
            .Check(_ => SetPolarizations(candidate.Measurements.Polarizations))
            .Tap(_ => { TestResults = null; })
            .CheckIf(
                _ => !IsPartial,
                _ => DSensTestResults.Create(
                        new DSensTestResultsCandidate(Polarizations),
                        candidate.TestSetup,
                        _dSensRoundingService,
                        _specificationFactory)
                    .Tap(results => { TestResults = results; })
            )
            .Finally(SetIsSuccess)
            .AsUnit();

    /// <summary>
    /// Always builds exactly three polarizations in the fixed order 2000, 0, -2000; a candidate of
    /// another value is refused (WrongPolarizationValue), and the result fails if any of the three fails.
    /// </summary>
    private Result<Unit, IValidationState> SetPolarizations(IReadOnlyCollection<DSensPolarizationCandidate> candidates)
    {
        candidates.ThrowIfNull(nameof(candidates));

        // All three polarizations are created eagerly, before the value check below, but they are
        // kept only if that check passes.
        var polarizations =
            new List<Result<DSensPolarization, IValidationState>>
            {
                DSensPolarization.Create(GetPolarizationCandidate(2000, candidates), _specificationFactory,
                    _dSensRoundingService),
                DSensPolarization.Create(GetPolarizationCandidate(0, candidates), _specificationFactory, _dSensRoundingService),
                DSensPolarization.Create(GetPolarizationCandidate(-2000, candidates), _specificationFactory,
                    _dSensRoundingService)
            };

        // Polarizations is assigned only when every value is one of the three and all three
        // succeed; on failure the previous set stays.
        return candidates.Select(c => _specificationFactory.IsSatisfiedBy(c.PolarizationValue)).Aggregate()
            .Bind(_ => polarizations.Aggregate())
            .Map(collection => collection.AsReadOnlyCollection())
            .Tap(polarizations => { Polarizations = polarizations; })
            .AsUnit();
    }

    /// <summary>
    /// Picks the first candidate whose value matches, so a duplicate value is ignored. A missing
    /// value gets an empty candidate with no measurements. For example, candidates only for 2000
    /// and 0 still give a -2000 polarization, which has no readings.
    /// </summary>
    private static DSensPolarizationCandidate GetPolarizationCandidate(
        decimal polarizationValue,
        IReadOnlyCollection<DSensPolarizationCandidate> candidates) =>
        candidates.FirstOrDefault(p => p.PolarizationValue.Value == polarizationValue)
        ?? new DSensPolarizationCandidate(
            new PolarizationValueCandidate(polarizationValue),
            Array.Empty<DSensMeasurementCandidate>(),
            Array.Empty<DSensMeasurementCandidate>());

    /// <summary>
    /// Only the presence of TestId is checked here; the content of the candidate is validated
    /// later, in SetCalibrationData.
    /// </summary>
    private static Result<Unit, IValidationState> Validate(CreateDSensCalibrationCandidate candidate)
    {
        candidate.ThrowIfNull(nameof(candidate));

        return ValidationStateBuilder.Pure()
               .AppendErrors(
                   candidate.TestId
                       .AutoRequireArgument()
                       .NotNull()
                       .Errors);
    }

    /// <summary>
    /// Passes only when all four sub-results succeed; NA and incomplete while no results
    /// exist.
    /// </summary>
    private void SetIsSuccess()
    {
        if (TestResults is not null)
        {
            TestResult = TestResults.PolarizationGainTestResult.Result == TestResult.Passed
                         && TestResults.PolarizationOffsetTestResult.Result == TestResult.Passed
                         && TestResults.MeasurementGainTestResult.Result == TestResult.Passed
                         && TestResults.MeasurementOffsetTestResult.Result == TestResult.Passed
                ? TestResult.Passed
                : TestResult.Failed;
            // Completion depends only on results existing, so a Failed outcome still marks the
            // calibration completed.
            IsCalibrationCompleted = true;
            return;
        }

        TestResult = TestResult.NA;
        IsCalibrationCompleted = false;
    }
}
