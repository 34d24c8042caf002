using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.DSenses
{
    /// <summary>
    /// This class represents the value of the result of a polarization for the calibration of a D-Sens device.
    /// </summary>
    public sealed class DSensPolarizationDataModel
    {
        /// <summary>
        /// Plain decimal without the exact-scale converter, so it is written in default JSON number
        /// form.
        /// </summary>
        public decimal PolarizationValue { get; set; }

        /// <summary>
        /// The DMM series and the sensor series each start empty, never null, unless they are
        /// replaced.
        /// </summary>
        public ReadOnlyCollection<DSensMeasurementDataModel> DMMMeasurements { get; set; } = new List<DSensMeasurementDataModel>().AsReadOnly();
        public NumericDataModel DMMMean { get; set; }
        public NumericDataModel DMMRandomError { get; set; }

        /// <summary>
        /// May be null until the value has been calculated.
        /// </summary>
        public NumericDataModel CalculatedCurrentValueDVM { get; set; }

        /// <summary>
        /// Kept separate from the DMM series so the two sets can be compared per polarization.
        /// </summary>
        public ReadOnlyCollection<DSensMeasurementDataModel> SensorMeasurements { get; set; } = new List<DSensMeasurementDataModel>().AsReadOnly();
        public NumericDataModel SensorMean { get; set; }
        public NumericDataModel SensorRandomError { get; set; }
    }
}
