/*
 * Holds the reference net and gross weights and their measurement uncertainty as settable decimals
 * for calibration results.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ReadModels;

public sealed class TestLoadCalibrationResultsReadModel
{
    public decimal ReferenceNetWeight { get; set; }
    public decimal ReferenceGrossWeight { get; set; }
    public decimal MeasurementUncertainty { get; set; }
}
