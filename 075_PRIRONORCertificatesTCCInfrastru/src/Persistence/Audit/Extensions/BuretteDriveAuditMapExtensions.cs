using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Persistence.Models.Audit.DSens;

using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Audit.Extensions
{
    public static class BuretteDriveAuditMapExtensions
    {
        /// <summary>
        /// Each measurement type is stored under its own name. Any other value, such as an undefined
        /// cast, throws NotSupportedException.
        /// </summary>
        public static DSensMeasurementTypeDataModel ToDataModel(this DSensMeasurementType measurementType) => measurementType switch
        {
            DSensMeasurementType.DMM => DSensMeasurementTypeDataModel.DMM,
            DSensMeasurementType.Sensor => DSensMeasurementTypeDataModel.Sensor,
            DSensMeasurementType.UnPolarized => DSensMeasurementTypeDataModel.UnPolarized,
            DSensMeasurementType.Polarized => DSensMeasurementTypeDataModel.Polarized,
            _ => throw new NotSupportedException($"MeasurementType: {measurementType} is not supported")
        };
    }
}
