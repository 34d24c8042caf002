/*
 * Holds three settable decimal results of a test load calibration; each defaults to zero.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto
{
    public class TestLoadCalibrationResultsDto
    {
        public decimal ReferenceNetWeight { get; set; }
        public decimal ReferenceGrossWeight { get; set; }
        public decimal MeasurementUncertainty { get; set; }
    }
}
