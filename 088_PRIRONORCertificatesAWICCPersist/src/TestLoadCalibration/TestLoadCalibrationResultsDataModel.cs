/*
 * Holds the reference net and gross weights and the measurement uncertainty derived from a
 * test-load calibration.
 */
using System;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.TestLoadCalibration
{
    [Serializable]
    public class TestLoadCalibrationResultsDataModel
    {
        public NumericDataModel? ReferenceNetWeight { get; set; }
        
        public NumericDataModel? ReferenceGrossWeight { get; set; }
        
        public NumericDataModel? MeasurementUncertainty { get; set; }
    }
}
