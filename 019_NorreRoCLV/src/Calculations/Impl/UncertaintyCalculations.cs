/*
 * Builds one MeasurementUncertainty by calling the component calculator in a fixed order:
 * eccentricity, readability and two test-weight terms, then two combined values, then C. The
 * weight terms are evaluated at the smallest and largest error-of-indication reading, which gives
 * a low-load and a high-load combination. Each later step reads fields that earlier steps wrote,
 * so the assignments cannot be reordered.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.CLV.Models;

namespace NorreRo.CLV.Calculations.Impl {
    internal class UncertaintyCalculations : IUncertaintyCalculations {
        private readonly IUncertaintyComponents _uncertaintyComponents;

        public UncertaintyCalculations(IUncertaintyComponents uncertaintyComponents) {
            _uncertaintyComponents = uncertaintyComponents;
        }

        public MeasurementUncertainty GetUncertainty(IList<double> eccentricityReadings, IList<double> errorOfIndicationReadings, double readability, IList<string> weightSetClasses) {
            var uncertainty = new MeasurementUncertainty();
            // No eccentricity readings (no eccentricity test) leave its part out; the component
            // takes their Max and Min and would throw on an empty list.
            uncertainty.EccentricityComponent = eccentricityReadings.Count > 0 ? _uncertaintyComponents.GetEccentricityUncertainty(eccentricityReadings) : 0;
            uncertainty.ReadabilityComponent = _uncertaintyComponents.GetReadabilityUncertainty(readability);
            // The smallest reading is passed as the nominal value. A null or empty list sets both
            // weight terms and C to 0, so the result then rests on eccentricity and readability
            // alone.
            uncertainty.WeightsComponentMin = errorOfIndicationReadings != null && errorOfIndicationReadings.Count > 0 ? _uncertaintyComponents.GetUncertaintyOfTestWeights(weightSetClasses, errorOfIndicationReadings.Min()) : 0;
            uncertainty.WeightsComponentMax = errorOfIndicationReadings != null && errorOfIndicationReadings.Count > 0 ? _uncertaintyComponents.GetUncertaintyOfTestWeights(weightSetClasses, errorOfIndicationReadings.Max()) : 0;
            uncertainty.NonLoadDependent = _uncertaintyComponents.GetUFromComponentResults(uncertainty.EccentricityComponent, uncertainty.ReadabilityComponent, uncertainty.WeightsComponentMin);
            uncertainty.LoadDependent = _uncertaintyComponents.GetUFromComponentResults(uncertainty.EccentricityComponent, uncertainty.ReadabilityComponent, uncertainty.WeightsComponentMax);
            // Example with readings {100, 500}, class M1, no eccentricity readings and readability
            // 0: the weight terms are 0.00289 and 0.01443, and C = (0.01443 − 0.00289) / 500 ≈
            // 2.31e-5.
            uncertainty.C = errorOfIndicationReadings != null && errorOfIndicationReadings.Count > 0 ? _uncertaintyComponents.GetCFromUMinAndUMaxAndLoad(uncertainty.NonLoadDependent, uncertainty.LoadDependent, errorOfIndicationReadings.Max()) : 0;

            return uncertainty;
        }
    }
}
