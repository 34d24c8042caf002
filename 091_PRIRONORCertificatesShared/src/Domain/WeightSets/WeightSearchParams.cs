/*
 * Record of weight search criteria: a weight set number, four optional decimal values each paired
 * with its own comparison epsilon, and a mass unit.
 */
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets;

public record WeightSearchParams
{
    public string WeightSetNumber { get; set; } = null!;

    /// <summary>
    /// null! on these nullable decimals just leaves them null; the ! only silences the nullability
    /// checker.
    /// </summary>
    public decimal? NominalValue { get; set; } = null!;

    public decimal? ConventionalValue { get; set; } = null!;

    public decimal? ToleranceValue { get; set; } = null!;

    public decimal? UncertaintyValue { get; set; } = null!;

    public decimal? NominalCompareEpsilon { get; set; } = null!;

    public decimal? ConventionalCompareEpsilon { get; set; } = null!;

    public decimal? ToleranceCompareEpsilon { get; set; } = null!;

    public decimal? UncertaintyCompareEpsilon { get; set; } = null!;

    public MassUnitOfMeasure Unit { get; set; }
}
