using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;

#pragma warning disable SA1402
/// <summary>
/// Represent an indication result of the reproducibility test.
/// </summary>
/// <param name="Id">The test ID.</param>
/// <param name="Value">The measured value.</param>
/// <param name="Position">Position of the indication.</param>
/// <param name="Confirmed">A value indicating whether the indication is confirmed.</param>
/// <param name="Timestamp">DateTimeOffset of action</param>
public sealed record DynamicReproducibilityIndicationConfirmResultDto(
    Guid Id,
    RangedNumeric Value,
    int Position,
    bool Confirmed,
    DateTimeOffset Timestamp,
    bool CanUseNextRangeReadability,
    bool CanUsePreviousRangeReadability) : IndicationValueChangeResultDto(
    Id,
    Value,
    Position,
    Confirmed,
    Timestamp,
    CanUseNextRangeReadability,
    CanUsePreviousRangeReadability) ;

/// <summary>
/// Represents an indication result of the reproducibility test.
/// </summary>
public record DynamicReproducibilityTestIndicationDto(
    RangedNumeric Value,
    int Position,
    bool Confirmed,
    DateTimeOffset TimeStamp,
    bool CanUsePreviousRange,
    bool CanUseNextRange) : IndicationDto(Guid.Empty, Value, Position)
{
    /// <summary>
    /// Gets a value indicating whether the indication is confirmed.
    /// </summary>
    public bool Confirmed { get; init; } = Confirmed;

    /// <summary>
    /// Gets DateTimeOffset of the indication
    /// </summary>
    public DateTimeOffset TimeStamp { get; init; } = TimeStamp;

    /// <summary>
    /// Gets a value indicating whether can use the previous range.
    /// </summary>
    public bool CanUsePreviousRange { get; init; } = CanUsePreviousRange;

    /// <summary>
    /// Gets a value indicating whether can use the next range.
    /// </summary>
    public bool CanUseNextRange { get; init; } = CanUseNextRange;
}

/// <summary>
/// Represent the state of an indication that was confirmed.
/// </summary>
public record DynamicReproducibilityTestIndicationStateDto : DynamicReproducibilityTestIndicationDto
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicReproducibilityTestIndicationStateDto"/> class.
    /// </summary>
    /// <param name="original">The original.</param>
    public DynamicReproducibilityTestIndicationStateDto(DynamicReproducibilityTestIndicationDto original)
        : base(original)
    {
    }

    /// <summary>
    /// Gets value indicating that the indication state is enabled or not.
    /// </summary>
    public bool IsEnabled { get; init; } = true;
}
