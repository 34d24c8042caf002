using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.VSC.Models;

namespace PRIRONOR.Certificates.VSC.Calculations.Impl
{
    /// <summary>
    /// A certificate's measurement uncertainty: the eccentricity spread and the readability with the
    /// test weights at the smallest error-of-indication load (non load-dependent part) and at its
    /// largest (load-dependent part), and the slope between the two.
    /// </summary>
    public class UncertaintyCalculations : IUncertaintyCalculations
    {
        private readonly IUncertaintyComponents _components;

        public UncertaintyCalculations(IUncertaintyComponents components)
        {
            _components = components;
        }

        public MeasurementUncertainty GetUncertainty(IList<double> eccentricityReadings, IList<double> errorOfIndicationReadings, double readability, IList<string> weightSetClasses)
        {
            var loads = errorOfIndicationReadings ?? new List<double>();
            var uncertainty = new MeasurementUncertainty
            {
                EccentricityComponent = _components.GetEccentricityUncertainty(eccentricityReadings),
                ReadabilityComponent = _components.GetReadabilityUncertainty(readability),
                WeightsComponentMin = loads.Count > 0 ? _components.GetUncertaintyOfTestWeights(weightSetClasses, loads.Min()) : 0,
                WeightsComponentMax = loads.Count > 0 ? _components.GetUncertaintyOfTestWeights(weightSetClasses, loads.Max()) : 0,
            };
            uncertainty.NonLoadDependent = _components.GetUFromComponentResults(uncertainty.EccentricityComponent, uncertainty.ReadabilityComponent, uncertainty.WeightsComponentMin);
            uncertainty.LoadDependent = _components.GetUFromComponentResults(uncertainty.EccentricityComponent, uncertainty.ReadabilityComponent, uncertainty.WeightsComponentMax);
            uncertainty.C = loads.Count > 0 ? _components.GetCFromUMinAndUMaxAndLoad(uncertainty.NonLoadDependent, uncertainty.LoadDependent, loads.Max()) : 0;
            return uncertainty;
        }
    }
}
