/*
 * Mutable read-side record holding dynamic repeatability setup: error limits, weighing count,
 * reference weights, belt speed and indication reference.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels;

public record DynamicRepeatabilityTestSetupReadModel
{
    #region Value

    /// <summary>
    /// Only the three MPE limits are nullable; the other values read 0 when unset.
    /// </summary>
    public decimal? MPESystematicError { get; set; }

    public decimal? MPEStandardDeviation { get; set; }

    public decimal? MIDMPE { get; set; }

    public int NumberOfRepeatingWeighings { get; set; }

    public decimal ReferenceNetWeight { get; set; }

    public decimal ReferenceGrossWeight { get; set; }

    public decimal ConfiguredBeltSpeed { get; set; }

    public decimal IndicationReferenceValue { get; set; }


    #endregion
}
