using NorreRo.CLV.Calculations;
using NorreRo.CLV.Processes;
using NorreRo.CLV.Processes.Implementations;
using PRIRONOR.Certificates.Common.IoC;

namespace NorreRo.CLV
{
    /// <summary>
    /// The legal-inspection services the certificate resolves through Proxy.Current: the tolerance
    /// multipliers and the uncertainty calculations.
    /// </summary>
    public class CLVRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IApplicableTolerancesProcess, ApplicableTolerancesProcess>();
            container.Register<IUncertaintyCalculations, Calculations.Impl.UncertaintyCalculations>();
            container.Register<IUncertaintyComponents, Calculations.Impl.UncertaintyComponents>();
        }
    }
}
