/*
 * Assembles a MeasurementUncertainty by asking the injected IUncertaintyComponents for each part.
 * Eccentricity and readability come first, then weight components at the smallest and largest
 * error-of-indication reading. Those parts feed two combined values, which in turn feed C, so the
 * assignments must stay in this order.
 */
using PRIRONOR.Certificates.FLV.Models;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.FLV.Calculations.Impl
{
    internal class UncertaintyCalculations : IUncertaintyCalculations
    {
        private readonly IUncertaintyComponents _uncertaintyComponents;

        public UncertaintyCalculations(IUncertaintyComponents uncertaintyComponents)
        {
            _uncertaintyComponents = uncertaintyComponents;
        }

        public MeasurementUncertainty GetUncertainty(IList<double> eccentricityReadings, IList<double> errorOfIndicationReadings, double readability, IList<string> weightSetClasses)
        {
            bool HasReadings(IList<double> numbers)
            {
                return numbers != null && numbers.Count > 0;
            }

            var uncertainty = new MeasurementUncertainty
            {
                EccentricityComponent = _uncertaintyComponents.GetEccentricityUncertainty(eccentricityReadings),
                ReadabilityComponent = _uncertaintyComponents.GetReadabilityUncertainty(readability),
                WeightsComponentMin = HasReadings(errorOfIndicationReadings) ? _uncertaintyComponents.GetUncertaintyOfTestWeights(weightSetClasses, errorOfIndicationReadings.Min()) : 0d,
                WeightsComponentMax = HasReadings(errorOfIndicationReadings) ? _uncertaintyComponents.GetUncertaintyOfTestWeights(weightSetClasses, errorOfIndicationReadings.Max()) : 0d
            };

            // The two combined values share the eccentricity and readability parts and differ only
            // in the weight component: the minimum here, the maximum below.
            uncertainty.NonLoadDependent =
                _uncertaintyComponents.GetUFromComponentResults(uncertainty.EccentricityComponent,
                    uncertainty.ReadabilityComponent, uncertainty.WeightsComponentMin);
            uncertainty.LoadDependent =
                _uncertaintyComponents.GetUFromComponentResults(uncertainty.EccentricityComponent,
                    uncertainty.ReadabilityComponent, uncertainty.WeightsComponentMax);

            // Without readings, C is set to 0, which also avoids calling Max on an empty list.
            uncertainty.C = HasReadings(errorOfIndicationReadings) ? _uncertaintyComponents.GetCFromUMinAndUMaxAndLoad(uncertainty.NonLoadDependent,
                uncertainty.LoadDependent, errorOfIndicationReadings.Max()) : 0d;

            return uncertainty;
        }
    }

}
