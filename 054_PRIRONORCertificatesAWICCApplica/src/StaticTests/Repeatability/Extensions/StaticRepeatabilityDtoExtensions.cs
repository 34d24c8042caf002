using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Extensions;

/// <summary>
/// Extension methods that wrap a shared indication DTO together with repeatability values in a
/// single call.
/// </summary>
internal static class StaticRepeatabilityDtoExtensions
{
    /// <summary>
    /// The values object is stored by reference, so later changes to it show through the result.
    /// </summary>
    public static StaticRepeatabilityIndicationValuesChangeResultDto InStaticRepeatabilityContext(
        this IndicationValueChangeResultDto context, StaticRepeatabilityIndicationValuesDto values) =>
        new(context, values);

    /// <summary>
    /// This does the same wrapping for the indication summary, which carries the error and the
    /// result (a name that is no result reads as not applicable).
    /// </summary>
    public static StaticRepeatabilityIndicationSummaryDto InStaticRepeatabilityContext(
        this IndicationSummaryDto context, StaticRepeatabilityIndicationValuesDto values) =>
        new(context, values.ErrorFromLoad,
            Enum.TryParse<Shared.Enums.TestResult>(values.Result, out var result) ? result : Shared.Enums.TestResult.NA);
}
