using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;

/// <summary>
/// The hand-written constructor and Deconstruct match a positional record. Parameter names are
/// capitalized to match the properties, so named arguments read Value:, State:, Messages:.
/// </summary>
public sealed record TestLoadCalibrationIndicationSummaryDto
{
    //
    // Summary:
    //     Indication.
    public TestLoadCalibrationIndicationDto Value { get; init; }

    //
    // Summary:
    //     Indication state before rejust.
    public IndicationStateDto State { get; init; }

    //
    // Summary:
    //     Validation messages.
    public ValidationErrorCollection Messages { get; init; }

    //
    // Summary:
    //     Initializes a new instance of the TestLoadCalibrationIndicationSummaryDto
    //     record.
    //
    // Parameters:
    //   Value:
    //     Indication.
    //
    //   State:
    //     Indication state before rejust.
    //
    //   Messages:
    //     Validation messages.
    public TestLoadCalibrationIndicationSummaryDto(TestLoadCalibrationIndicationDto Value, IndicationStateDto State, ValidationErrorCollection Messages)
    {
        this.Value = Value;
        this.State = State;
        this.Messages = Messages;
    }

    /// <summary>
    /// The out-parameter order matches the constructor order, so a property added later must go
    /// into both in the same position.
    /// </summary>
    public void Deconstruct(out TestLoadCalibrationIndicationDto Value, out IndicationStateDto State, out ValidationErrorCollection Messages)
    {
        Value = this.Value;
        State = this.State;
        Messages = this.Messages;
    }
}
