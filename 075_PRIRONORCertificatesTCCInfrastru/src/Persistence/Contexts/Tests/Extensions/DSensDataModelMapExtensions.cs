/*
 * Converts DSens calibration value objects into their persistence data models, flattening nested
 * calculation objects into flat fields of the stored model. Each converter rejects a null argument
 * with ArgumentNullException, and the polarization converter reuses the measurement converter for
 * both of its measurement series.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.ValueObjects.Calculations;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.DSenses;
using PRIRONOR.Certificates.TCC.Application.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Tests.Extensions
{
    public static class DSensDataModelMapExtensions
    {
        #region Value Objects
           
        public static DSensMeasurementDataModel ToDataModel(this DSensMeasurement measurement)
        {
            if (measurement == null) {
                throw new ArgumentNullException(nameof(measurement));
            }

            // The repetition index is stored as Index, so the order of repetitions survives the
            // round trip.
            return new DSensMeasurementDataModel()
            {
                Index = measurement.RepetitionIndex,
                Value = measurement.Value.Value.ToDataModel(),
                Created = measurement.Created
            };
        }

        public static DSensTestResultDataModel ToDataModel(this DSensTestResult result)
        {
            if (result == null) {
                throw new ArgumentNullException(nameof(result));
            }

            // Each of the four result figures passes through its own ToDataModel overload from the
            // imported extension namespaces.
            return new DSensTestResultDataModel()
            {
                Error = result.Error.ToDataModel(),
                Limit = result.Limit.ToDataModel(),
                CombinedUncertainty = result.CombinedUncertainty.ToDataModel(),
                Result = result.Result.ToDataModel()
            };
        }

        public static DSensPolarizationDataModel ToDataModel(this DSensPolarization polarization)
        {
            if (polarization == null) {
                throw new ArgumentNullException(nameof(polarization));
            }
            // Mean and random error for the DMM and the sensor come from the Calculations object,
            // while the raw readings come from the DMM and Sensor series themselves. Each series
            // is copied into a new list in its original order and exposed read-only.
            return new DSensPolarizationDataModel()
            {
                PolarizationValue = polarization.PolarizationValue,
                DMMMean = polarization.Calculations.DMM.Mean.ToDataModel(),
                DMMRandomError = polarization.Calculations.DMM.RandomError.ToDataModel(),
                SensorMean = polarization.Calculations.Sensor.Mean.ToDataModel(),
                SensorRandomError = polarization.Calculations.Sensor.RandomError.ToDataModel(),
                CalculatedCurrentValueDVM = polarization.Calculations.CalculatedCurrentValueDVM.ToDataModel(),
                DMMMeasurements = polarization.DMM.Measurements.Select(m => m.ToDataModel()).ToList().AsReadOnly(),
                SensorMeasurements = polarization.Sensor.Measurements.Select(m => m.ToDataModel()).ToList().AsReadOnly()
            };
        }
        #endregion
    }
}
