/*
 * Pairs a stored dynamic calibration row with the device's weighing type, which the mapping
 * profile needs to pick the calibration subtype to build.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicCalibration;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicCalibrations.DataModels
{
    internal class DynamicCalibrationObjectModel
    {
        public AutomaticWeighingType DeviceType { get; set; }
        public DynamicCalibrationDataModel DataModel { get; set; }
    }
}
