/*
 * Registers each of the four calculation interfaces (eccentricity, error of indication,
 * repeatability, sensitivity) with its implementation in the given container, so code that
 * resolves these interfaces through the container gets these classes.
 */
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Usp.Calculations;
using NorreRo.Usp.Calculations.Impl;

namespace NorreRo.Usp
{
    public class UspRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IEccentricityCalculations, EccentricityCalculations>(false);
            container.Register<IErrorOfIndicationCalculations, ErrorOfIndicationCalculations>(false);
            container.Register<IRepeatabilityCalculations, RepeatabilityCalculations>(false);
            container.Register<ISensitivityCalculations, SensitivityCalculations>(false);
        }
    }
}
