/*
 * Wires the FLV tolerance process and the uncertainty calculation and component services into the
 * shared IoC container, mapping each interface to its concrete implementation type.
 */
using NorreRo.FLV.Calculations;
using NorreRo.FLV.Processes;
using NorreRo.FLV.Processes.Implementations;
using PRIRONOR.Certificates.Common.IoC;

namespace NorreRo.FLV
{
    public class FLVRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IApplicableTolerancesProcess, ApplicableTolerancesProcess>();
            container.Register<IUncertaintyCalculations, Calculations.Impl.UncertaintyCalculations>();
            container.Register<IUncertaintyComponents, Calculations.Impl.UncertaintyComponents>();
        }
    }
}
