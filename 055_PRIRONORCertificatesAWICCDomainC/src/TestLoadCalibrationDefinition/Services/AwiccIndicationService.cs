/*
 * Rounds weighing indication values to the readability of a weighing range and lets callers move a
 * value to the readability of the next or previous range. The public entry points fill in a
 * missing range id from the value and check that the neighbouring range exists in list order. They
 * then pass the work to GetRoundedValue, which reads the method selection read model to choose
 * between the NAWI resolution service and the high-resolution service. SetRoundedValue writes that
 * rounded result into an indication.
 */
using System;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;

internal class AwiccIndicationService : IAwiccIndicationService
{
    /// <summary>
    /// Supplies the resolution for a range and test type in the default case.
    /// </summary>
    private readonly IAwiccHighResolutionService _resolutionService;
    /// <summary>
    /// Supplies a resolution from the value when a non-AWI control instrument is used for package
    /// calibration.
    /// </summary>
    private readonly INAWIIndicationService _nawiService;
    private readonly IMethodSelectionReadModelRepository
        _methodSelectionRepository;

    /// <summary>
    /// Each dependency is required, and a null argument throws at construction.
    /// </summary>
    public AwiccIndicationService(IAwiccHighResolutionService resolutionService,
        INAWIIndicationService nawiService,
        IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
    {
        _resolutionService = resolutionService ?? throw new ArgumentNullException(nameof(resolutionService));
        _nawiService = nawiService ?? throw new ArgumentNullException(nameof(nawiService));
        _methodSelectionRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
    }

    /// <summary>
    /// An explicit range id on the value takes precedence; without one, the range is looked up from
    /// the rounded value.
    /// </summary>
    public bool CanUseNextRangeReadability(RangedNumeric value, RangeList ranges)
        => value.RangeId is not null
            ? CanUseNextRangeReadability(value.RangeId, ranges)
            : CanUseNextRangeReadability(value.RoundedValue, ranges);

    public bool CanUseNextRangeReadability(AwiccIndication indication, RangeList ranges)
        => indication.Value.RangeId is not null
            ? CanUseNextRangeReadability(indication.Value.RangeId, ranges)
            : CanUseNextRangeReadability(indication.Value.RoundedValue, ranges);

    /// <summary>
    /// Used for values without a range id: GetValueRange finds the range that contains the value,
    /// and the id-based check decides.
    /// </summary>
    private static bool CanUseNextRangeReadability(decimal value, RangeList ranges)
    {
        var rangeId = ranges.GetValueRange(value).Id;
        return CanUseNextRangeReadability(rangeId, ranges);
    }

    /// <summary>
    /// True only when at least one range follows rangeId in list order. For ranges A, B, C this is
    /// true for A and B, false for C, and also false when rangeId is not in the list.
    /// </summary>
    private static bool CanUseNextRangeReadability(WeighingRangeId rangeId, RangeList ranges)
        => ranges
            .SkipWhile(x => x.Id != rangeId)
            .Skip(1)
            .Any();

    /// <summary>
    /// A null rangeId is replaced by the range that contains the value. When no next range exists,
    /// the result is a failure carrying the zero validation state's error. Otherwise the value is
    /// rounded again with the next range's resolution and no original bounds.
    /// </summary>
    public Result<RangedNumeric, IValidationState> UseNextRangeReadability(decimal value, WeighingRangeId rangeId, RangeList ranges, AwiccTestType awiccTestType)
    {
        if (rangeId is null)
        {
            rangeId = ranges.GetValueRange(value).Id;
        }

        var errorWhenNextRangeIsNotSet = !CanUseNextRangeReadability(rangeId, ranges);
        return Result
            .FailureIf(errorWhenNextRangeIsNotSet,
                new RangedNumeric(),
                ValidationStateBuilder.Zero<RangedNumeric>().Error)
            .Bind(_ => ranges.GetNextRangeId(rangeId))
            .Map(nextRangeId => GetRoundedValue(value, nextRangeId, ranges, awiccTestType));
    }

    public bool CanUsePreviousRangeReadability(RangedNumeric value, RangeList ranges)
        => value.RangeId is not null
            ? CanUsePreviousRangeReadability(value.RangeId, ranges)
            : CanUsePreviousRangeReadability(value.RoundedValue, ranges);

    public bool CanUsePreviousRangeReadability(AwiccIndication indication, RangeList ranges)
        => indication.Value.RangeId is not null
            ? CanUsePreviousRangeReadability(indication.Value.RangeId, ranges)
            : CanUsePreviousRangeReadability(indication.Value.RoundedValue, ranges);

    private static bool CanUsePreviousRangeReadability(decimal value, RangeList ranges)
    {
        var rangeId = ranges.GetValueRange(value).Id;
        return CanUsePreviousRangeReadability(rangeId, ranges);
    }

    /// <summary>
    /// True when any range comes before rangeId in list order, so for ranges A, B, C it is false
    /// only for A.
    /// </summary>
    private static bool CanUsePreviousRangeReadability(WeighingRangeId rangeId, RangeList ranges)
        => ranges.TakeWhile(x => x.Id != rangeId)
            .Any();

    /// <summary>
    /// Mirrors UseNextRangeReadability toward the previous range, with the same null handling and
    /// the same failure.
    /// </summary>
    public Result<RangedNumeric, IValidationState> UsePreviousRangeReadability(decimal value, WeighingRangeId rangeId, RangeList ranges, AwiccTestType awiccTestType)
    {
        if (rangeId is null)
        {
            rangeId = ranges.GetValueRange(value).Id;
        }

        var errorWhenPreviousRangeIsNotSet = !CanUsePreviousRangeReadability(rangeId, ranges);
        return Result
            .FailureIf(errorWhenPreviousRangeIsNotSet,
                new RangedNumeric(),
                ValidationStateBuilder.Zero<RangedNumeric>().Error)
            .Bind(_ => ranges.GetPreviousRangeId(rangeId))
            .Map(prevRangeId => GetRoundedValue(value, prevRangeId, ranges, awiccTestType));
    }

    public Result<AwiccIndication, IValidationState> SetRoundedValue(decimal value, WeighingRangeId rangeId
        , RangeList ranges, bool confirmValue = true)
    {
        // The returned indication is built before rounding, and a failed inner SetValue is
        // returned as a failure.
        var indication = AwiccIndication.CreateForService(value);
        return SetRoundedValue(indication, value, rangeId, ranges, confirmValue).Map(_ => indication);
    }

    /// <summary>
    /// The indication's current value is passed as the original, so its Minimum and Maximum survive
    /// the new rounding. The result of SetValue, failure included, is returned unchanged.
    /// </summary>
    public Result<Unit, IValidationState> SetRoundedValue(AwiccIndication indication, decimal value, WeighingRangeId rangeId, RangeList ranges,
        bool confirmValue = true)
    {
        var roundedValue = GetRoundedValue(value, rangeId, ranges, indication.TestType, indication.Value);
        return indication.SetValue(roundedValue, confirmValue);
    }

    /// <summary>
    /// Uses plain string equality with the Manual method's name, so the comparison is
    /// case-sensitive.
    /// </summary>
    public bool IsManualEditable(string indicationCollectMethod)
        => indicationCollectMethod == IndicationCollectMethod.Manual.Name;

    /// <summary>
    /// Returns a RangedNumeric directly rather than a Result, after filling in a null rangeId from
    /// the value.
    /// </summary>
    public RangedNumeric GetPreviousRangeRoundedValue(decimal value, WeighingRangeId rangeId, RangeList ranges, AwiccTestType awiccTestType)
    {
        if (rangeId is null)
        {
            rangeId = ranges.GetValueRange(value).Id;
        }
        var prevRangeId = ranges.GetPreviousRangeIdValue(rangeId);
        return GetRoundedValue(value, prevRangeId, ranges, awiccTestType);
    }

    public RangedNumeric GetRoundedValue(decimal value, WeighingRangeId rangeId, RangeList ranges, AwiccTestType awiccTestType, RangedNumeric? original = null)
    {
        if (ranges is null) throw new ArgumentNullException(nameof(ranges));
        // The read model is awaited synchronously, so this call blocks the calling thread until it
        // has loaded.
        var methodSelection = _methodSelectionRepository.GetReadModelAsync().GetAwaiter().GetResult();
        // An unknown or null rangeId falls back to the range that contains the value.
        var range = ranges.FirstOrDefault(x => x.Id == rangeId) ?? ranges.GetValueRange(value);
        // The NAWI service is used only when the method selection enables a non-AWI control
        // instrument and the test is a package calibration; every other case uses the
        // high-resolution service.
        var resolution = methodSelection.TestMethods.UseNonAWIControlInstrument && awiccTestType == AwiccTestType.PackageCalibration
            ? _nawiService.GetResolution(value, range.Id?.Value)
            : _resolutionService.GetResolution(range, awiccTestType);
        var decimalValue = value.RoundIncludeLastRepeatabilityDigit(resolution);
        // The result keeps rangeId as it was passed, not the fallback range's id. It uses the
        // resolution as both step sizes, so one increment or decrement moves the value by exactly
        // one resolution step.
        var result = new RangedNumeric(
            value,
            decimalValue,
            resolution.GetLastSignificantNonZeroFractionalDigitPosition(),
            false,
            rangeId)
        {
            Minimum = original?.Minimum,
            Maximum = original?.Maximum,
            IncrementDeltaStep = resolution,
            DecrementDeltaStep = resolution,
        };
        return result;
    }

    /// <summary>
    /// Forward counterpart of GetPreviousRangeRoundedValue, filling in a null rangeId the same way.
    /// </summary>
    public RangedNumeric GetNextRangeRoundedValue(decimal value, WeighingRangeId rangeId, RangeList ranges, AwiccTestType awiccTestType)
    {
        if (rangeId is null)
        {
            rangeId = ranges.GetValueRange(value).Id;
        }
        var nextRangeId = ranges.GetNextRangeIdValue(rangeId);
        return GetRoundedValue(value, nextRangeId, ranges, awiccTestType);
    }

    /// <summary>
    /// Math.Pow works in double and the result is cast to decimal: precision 2 gives 10^-2 = 0.01,
    /// and precision 0 gives 1.
    /// </summary>
    public decimal GetPrecisionReadability(int precision) 
        =>(decimal)Math.Pow(10, -precision);
}
