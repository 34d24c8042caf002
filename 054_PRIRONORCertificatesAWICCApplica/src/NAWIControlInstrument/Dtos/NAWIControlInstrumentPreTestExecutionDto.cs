namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

/// <summary>
/// Record equality compares the Indications list by reference, not by its items.
/// </summary>
public record class NAWIControlInstrumentPreTestExecutionDto(IList<NAWIControlInstrumentPreTestIndicationDto> Indications)
{
    /// <summary>
    /// Gets or sets the current position of the point in a pre-test.
    /// </summary>
    public int CurrentPosition { get; set; }
}
