/*
 * Holds settable decimal bounds and checks values against them.
 */
namespace PRIRONOR.Certificates.Shared.Domain.General;

public record TestLoadRangeDto
{
    public decimal Minimum { get; set; }
    public decimal Maximum { get; set; }

    public bool IsInRangeInclusive(decimal value)
    {
        // Both bounds count as inside; if Minimum exceeds Maximum, no value matches.
        return value >= Minimum && value <= Maximum;
    }
}
