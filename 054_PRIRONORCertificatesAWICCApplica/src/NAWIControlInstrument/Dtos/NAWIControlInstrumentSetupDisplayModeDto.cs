/*
 * Carries the display-mode setup of a control instrument, including an optional high resolution
 * and its increment value.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

public record NAWIControlInstrumentSetupDisplayModeDto
{
    public string DisplayMode { get; set; } = null!;

    public bool UseHighResolutionByRange { get; set; }

    public Decimal? HighResolution { get; set; }

    public Decimal HighResolutionIncrementValue { get; set; }
}
