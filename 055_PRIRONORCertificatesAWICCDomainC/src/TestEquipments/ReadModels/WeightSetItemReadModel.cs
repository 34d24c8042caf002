/*
 * Describes one item of a weight set as plain settable properties. Each measurement is kept as a
 * value with its own unit-of-measure string and again as a decimal named in grams. The
 * conventional value and its grams copy are the only nullable measurements.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ReadModels;

public class WeightSetItemReadModel
{
    public int Number { get; set; }
    public string WeightSetNumber { get; set; }
    public decimal Nominal { get; set; }
    public decimal? Conventional { get; set; }
    public decimal Uncertainty { get; set; }
    public string UncertaintyUnitOfMeasure { get; set; }
    public decimal Tolerance { get; set; }
    public string ToleranceUnitOfMeasure { get; set; }
    public string MassUnitOfMeasure { get; set; }
    public bool IsWeightBasket { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// The grams properties are separate settable values, and nothing in this class keeps them in
    /// step with the unit-bearing properties above.
    /// </summary>
    public decimal NominalInGrams { get; set; }
    public decimal? ConventionalInGrams { get; set; }
    public decimal UncertaintyInGrams { get; set; }
    public decimal ToleranceInGrams { get; set; }
}
