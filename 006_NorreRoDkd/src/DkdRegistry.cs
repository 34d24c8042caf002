using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Calculations.Impl;
using PRIRONOR.Certificates.Common.IoC;

namespace NorreRo.Dkd
{
    /// <summary>
    /// The calibration's calculations, which the certificate and its test screens resolve through
    /// Proxy.Current.
    /// </summary>
    public class DkdRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IEccentricityCalculations, EccentricityCalculations>();
            container.Register<IErrorOfIndicationCalculations, ErrorOfIndicationCalculations>();
            container.Register<IRepeatabilityCalculations, RepeatabilityCalculations>();
            container.Register<ITemperatureCalculations, TemperatureCalculations>();
            container.Register<IUncertaintyCalculations, UncertaintyCalculations>();
            container.Register<IUncertaintyComponents, UncertaintyComponents>();
        }
    }
}
