/*
 * Rounds raw readings to the readability of a weighing range and moves a reading to the
 * neighbouring range in the order of a RangeList. Every rounding path ends in GetRoundedValue,
 * which gets the resolution for the range and test type from the injected high-resolution service
 * and packs the raw and rounded values, precision and step sizes into a RangedNumeric. The Can
 * checks pick the range by the reading's RangeId, or by looking up its rounded value when that id
 * is null. The Use methods turn a failed check into a validation failure before any rounding
 * happens.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.Common;

internal class AwiccIndicationService : IAwiccIndicationService
{
    private readonly IAwiccHighResolutionService _resolutionService;

    public AwiccIndicationService(IAwiccHighResolutionService resolutionService)
    {
        if (resolutionService is null) throw new ArgumentNullException(nameof(resolutionService));

        _resolutionService = resolutionService;
    }

    public bool CanUseNextRangeReadability(RangedNumeric value, RangeList ranges)
        => value.RangeId == null ? CanUseNextRangeReadability(value.RoundedValue, ranges) : CanUseNextRangeReadability(value.RangeId, ranges);

    public bool CanUseNextRangeReadability(AwiccIndication indication, RangeList ranges)
        => indication.Value.RangeId is null ? CanUseNextRangeReadability(indication.Value.RoundedValue, ranges) : CanUseNextRangeReadability(indication.Value.RangeId, ranges);

    private static bool CanUseNextRangeReadability(decimal value, RangeList ranges)
    {
        var rangeId = ranges.GetValueRange(value).Id;
        return CanUseNextRangeReadability(rangeId, ranges);
    }

    /// <summary>
    /// True when at least one range follows rangeId in list order: for ranges A, B, C and rangeId
    /// B, SkipWhile leaves B, C and Skip(1) leaves C, so the result is true. For C it is false, and
    /// an id missing from the list also gives false.
    /// </summary>
    private static bool CanUseNextRangeReadability(WeighingRangeId rangeId, RangeList ranges)
        => ranges.SkipWhile(x => x.Id != rangeId).Skip(1).Any();

    public Result<RangedNumeric, IValidationState> UseNextRangeReadability(decimal value,
        WeighingRangeId rangeId, RangeList ranges, AwiccTestType awiccTestType)
    {
        rangeId ??= ranges.GetValueRange(value).Id;
        // The flag is true when no later range exists. FailureIf then returns a failure carrying
        // the error of ValidationStateBuilder.Zero, and Bind and Map are skipped. Otherwise the
        // value is rounded again with the next range's resolution.
        bool canChange = !CanUseNextRangeReadability(rangeId, ranges);

        return Result.FailureIf<RangedNumeric, IValidationState>(canChange,
                default(RangedNumeric),
                ValidationStateBuilder.Zero<RangedNumeric>().Error)
            .Bind(_ => ranges.GetNextRangeId(rangeId))
            .Map(nextRangeId => GetRoundedValue(value, nextRangeId, ranges, awiccTestType));
    }

    public bool CanUsePreviousRangeReadability(RangedNumeric value, RangeList ranges)
        => value.RangeId == null ? CanUsePreviousRangeReadability(value.RoundedValue, ranges) : CanUsePreviousRangeReadability(value.RangeId, ranges);

    public bool CanUsePreviousRangeReadability(AwiccIndication indication, RangeList ranges)
        => indication.Value.RangeId is null ? CanUsePreviousRangeReadability(indication.Value.RoundedValue, ranges) : CanUsePreviousRangeReadability(indication.Value.RangeId, ranges);

    private static bool CanUsePreviousRangeReadability(decimal value, RangeList ranges)
    {
        var rangeId = ranges.GetValueRange(value).Id;
        return CanUsePreviousRangeReadability(rangeId, ranges);
    }

    /// <summary>
    /// True when any range comes before rangeId: for A, B, C and rangeId B, TakeWhile yields A. An
    /// id not in the list makes TakeWhile take every range, so any non-empty list gives true.
    /// </summary>
    private static bool CanUsePreviousRangeReadability(WeighingRangeId rangeId, RangeList ranges)
        => ranges.TakeWhile(x => x.Id != rangeId).Any();

    public Result<RangedNumeric, IValidationState> UsePreviousRangeReadability(decimal value,
        WeighingRangeId rangeId, RangeList ranges, AwiccTestType awiccTestType)
    {
        rangeId ??= ranges.GetValueRange(value).Id;
        // Same flow as UseNextRangeReadability, mirrored: a failure when nothing precedes the
        // range, otherwise rounding with the previous range.
        var canChange = !CanUsePreviousRangeReadability(rangeId, ranges);

        return Result.FailureIf<RangedNumeric, IValidationState>(canChange,
                default(RangedNumeric),
                ValidationStateBuilder.Zero<RangedNumeric>().Error)
            .Bind(_ => ranges.GetPreviousRangeId(rangeId))
            .Map(prevRangeId => GetRoundedValue(value, prevRangeId, ranges, awiccTestType));
    }

    public Result<AwiccIndication, IValidationState> SetRoundedValue(decimal value, WeighingRangeId rangeId,
        RangeList ranges, bool confirmValue = true)
    {
        // The returned indication is built before rounding, and a failed inner SetValue is
        // returned as a failure.
        var indication = AwiccIndication.CreateForService(value);
        return SetRoundedValue(indication, value, rangeId, ranges, confirmValue).Map(_ => indication);
    }

    public Result<Unit, IValidationState> SetRoundedValue(AwiccIndication indication, decimal value, WeighingRangeId rangeId,
        RangeList ranges, bool confirmValue = true)
    {
        // Passing the current value as original keeps its Minimum and Maximum on the new reading,
        // and the indication's own test type picks the resolution.
        var newValue = GetRoundedValue(value, rangeId, ranges, indication.TestType, indication.Value);
        return indication.SetValue(newValue, ranges, confirmValue);
    }

    public bool IsManualEditable(string indicationCollectMethod) => indicationCollectMethod == IndicationCollectMethod.Manual.Name;

    public RangedNumeric GetPreviousRangeRoundedValue(decimal value, WeighingRangeId rangeId, RangeList ranges, AwiccTestType awiccTestType)
    {
        rangeId ??= ranges.GetValueRange(value).Id;

        // No check or Result wrapping here: the previous id is used as returned, unlike in
        // UsePreviousRangeReadability.
        var prevRangeId = ranges.GetPreviousRangeIdValue(rangeId);

        return GetRoundedValue(value, prevRangeId, ranges, awiccTestType);
    }

    public RangedNumeric GetRoundedValue(decimal value, WeighingRangeId rangeId,
        RangeList ranges, AwiccTestType awiccTestType, RangedNumeric? original = null)
    {
        if (ranges is null) throw new ArgumentNullException(nameof(ranges));
        // A rangeId that matches no range, including null, falls back to the range looked up for
        // the raw value.
        var range = ranges.FirstOrDefault(x => x.Id == rangeId) ?? ranges.GetValueRange(value);
        var rangeResolution = _resolutionService.GetResolution(range, awiccTestType);

        var roundValue = value.RoundIncludeLastRepeatabilityDigit(rangeResolution);

        // The raw value is kept beside the rounded one, and the precision is the digit position of
        // the resolution's last non-zero fractional digit. Both steps equal the resolution, and
        // the RangedNumeric stores rangeId as passed, even when the fallback range was used.
        var indicationValue = new RangedNumeric(value, roundValue, rangeResolution.GetLastSignificantNonZeroFractionalDigitPosition(),
            false, rangeId)
        {
            Minimum = original?.Minimum,
            Maximum = original?.Maximum,
            IncrementDeltaStep = rangeResolution,
            DecrementDeltaStep = rangeResolution
        };

        return indicationValue;
    }

    public RangedNumeric GetNextRangeRoundedValue(decimal value, WeighingRangeId rangeId, RangeList ranges, AwiccTestType awiccTestType)
    {
        rangeId ??= ranges.GetValueRange(value).Id;

        var nextRangeId = ranges.GetNextRangeIdValue(rangeId);

        return GetRoundedValue(value, nextRangeId, ranges, awiccTestType);
    }

    /// <summary>
    /// Converts a digit count to a step through double: precision 2 gives 0.01 and precision 0
    /// gives 1.
    /// </summary>
    public decimal GetPrecisionReadability(int precision) => (decimal)Math.Pow(10, -precision);
}
