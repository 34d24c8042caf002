/*
 * Immutable record for one weight in a set, carrying nominal, optional Cmv, uncertainty and
 * tolerance values, each both in grams and in its own mass unit.
 */
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

public record WeightSetItemDto
{
    public WeightId WeightId { get; init; }
    public decimal NominalInGrams { get; init; }
    /// <summary>
    /// Nullable, unlike NominalInGrams, so a weight may lack a Cmv value.
    /// </summary>
    public decimal? CmvInGrams { get; init; }
    public MassUnitOfMeasure NominalUnitOfMeasure { get; init; }
    public decimal NominalInUoM { get; init; }
    public decimal? CmvInUoM { get; init; }
    public decimal UncertaintyInGrams { get; init; }
    public MassUnitOfMeasure UncertaintyUnitOfMeasure { get; init; }
    public decimal UncertaintyInUoM { get; init; }
    public decimal ToleranceInGrams { get; init; }
    public MassUnitOfMeasure ToleranceUnitOfMeasure { get; init; }
    public decimal ToleranceInUoM { get; init; }
    public bool IsWeightBasket { get; init; }
    public string? Description { get; init; }
}
